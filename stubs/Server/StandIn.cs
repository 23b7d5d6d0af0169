// Stand-in of the auth, access and BSOS servers: one process serving them under /auth, /access and /bsos.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Galtelix.Auth.Contracts.AccessApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using Daldetro.Bsos.Contracts;

namespace StandInServer
{
    public static class StandIn
    {
        public const string ClientIdClaim = "client_id";
        private const string ClientItem = "client";

        /// <summary>
        /// Builds the server; settings come from appsettings.json and may be overridden on the
        /// command line (--urls, --ReplenishmentFile=...).
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });
            var config = builder.Configuration;
            var state = new StandInState();
            builder.Services.AddSingleton(state);
            var app = builder.Build();

            state.Clients[config["BackOfficeClient:ClientId"]] = config["BackOfficeClient:ClientSecret"];
            var replenishmentFile = Path.Combine(app.Environment.ContentRootPath, config["ReplenishmentFile"]);
            state.Replenishments = JsonSerializer.Deserialize<List<StoredReplenishment>>(
                File.ReadAllText(replenishmentFile), new JsonSerializerOptions(JsonSerializerDefaults.Web));

            var rsa = RSA.Create(2048);
            var signingKey = new RsaSecurityKey(rsa) { KeyId = Guid.NewGuid().ToString("N") };

            MapAuth(app, state, signingKey, config.GetValue<int>("TokenLifetimeSeconds"));
            RequireToken(app, signingKey);
            MapAccess(app, state, config.GetValue<int>("LinkMinutes"));
            BsosRoutes.Map(app, state);

            return app;
        }

        /// <summary>The id of the client whose token the request carries.</summary>
        public static string CallingClient(HttpContext context) => (string)context.Items[ClientItem];

        private static void MapAuth(WebApplication app, StandInState state, RsaSecurityKey signingKey, int tokenLifetimeSeconds)
        {
            app.MapGet("/auth/.well-known/openid-configuration", (HttpRequest request) =>
            {
                var issuer = $"{request.Scheme}://{request.Host}/auth";
                return Results.Json(new Dictionary<string, object>
                {
                    ["issuer"] = issuer,
                    ["token_endpoint"] = issuer + "/connect/token",
                    ["jwks_uri"] = issuer + "/.well-known/jwks",
                    ["grant_types_supported"] = new[] { "client_credentials" }
                });
            });

            app.MapGet("/auth/.well-known/jwks", () =>
            {
                var parameters = signingKey.Rsa.ExportParameters(false);
                return Results.Json(new
                {
                    keys = new[]
                    {
                        new
                        {
                            kty = "RSA", use = "sig", alg = "RS256", kid = signingKey.KeyId,
                            n = Base64UrlEncoder.Encode(parameters.Modulus),
                            e = Base64UrlEncoder.Encode(parameters.Exponent)
                        }
                    }
                });
            });

            app.MapPost("/auth/connect/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (form["grant_type"] != "client_credentials")
                    return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);

                string clientId = form["client_id"], clientSecret = form["client_secret"];
                if (AuthenticationHeaderValue.TryParse(request.Headers.Authorization, out var header) && header.Scheme == "Basic")
                {
                    var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Parameter ?? "")).Split(':', 2);
                    clientId = Uri.UnescapeDataString(pair[0]);
                    clientSecret = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : null;
                }

                if (clientId == null || !state.Clients.TryGetValue(clientId, out var secret) || secret != clientSecret)
                    return Results.Json(new { error = "invalid_client" }, statusCode: 401);

                var token = new JwtSecurityToken(
                    issuer: $"{request.Scheme}://{request.Host}/auth",
                    claims: new[] { new Claim(ClientIdClaim, clientId) },
                    notBefore: DateTime.UtcNow,
                    expires: DateTime.UtcNow.AddSeconds(tokenLifetimeSeconds),
                    signingCredentials: new SigningCredentials(signingKey, SecurityAlgorithms.RsaSha256));

                return Results.Json(new
                {
                    access_token = new JwtSecurityTokenHandler().WriteToken(token),
                    token_type = "Bearer",
                    expires_in = tokenLifetimeSeconds
                });
            });
        }

        /// <summary>Every request under /access and /bsos needs a valid bearer token: signature and expiry are checked.</summary>
        private static void RequireToken(WebApplication app, RsaSecurityKey signingKey)
        {
            var validation = new TokenValidationParameters
            {
                IssuerSigningKey = signingKey,
                ValidateIssuer = false,
                ValidateAudience = false,
                ValidateLifetime = true,
                ClockSkew = TimeSpan.Zero
            };

            app.Use(async (context, next) =>
            {
                if (!context.Request.Path.StartsWithSegments("/access") && !context.Request.Path.StartsWithSegments("/bsos"))
                {
                    await next();
                    return;
                }

                try
                {
                    var header = AuthenticationHeaderValue.Parse(context.Request.Headers.Authorization);
                    var principal = new JwtSecurityTokenHandler().ValidateToken(header.Parameter, validation, out _);
                    context.Items[ClientItem] = principal.FindFirst(ClientIdClaim)?.Value;
                }
                catch (Exception)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }

                await next();
            });
        }

        private static void MapAccess(WebApplication app, StandInState state, int linkMinutes)
        {
            app.MapPost("/access/client/bsos", (string tenantId) =>
            {
                var client = new ClientKey
                {
                    ClientId = Guid.NewGuid().ToString(),
                    ClientSecret = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))
                };
                state.Clients[client.ClientId] = client.ClientSecret;
                // The device id is the trusted client's id.
                state.Devices[client.ClientId] = new Device { Id = client.ClientId, Status = "Linked" };

                return Results.Json(new ClientKeyResponse { Client = client, ExpiredAt = DateTime.UtcNow.AddMinutes(linkMinutes) });
            });

            app.MapDelete("/access/client/bsos", (string clientId) =>
                state.Clients.TryRemove(clientId, out _) ? Results.Ok() : Results.NotFound());
        }
    }
}
