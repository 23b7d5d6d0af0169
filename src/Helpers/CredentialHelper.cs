/*
 * Loads client credentials from a JSON file, by default a fixed-name file placed beside the
 * executing assembly.
 */
using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace Daldetro.Bsos.Api.Client.Helpers
{
    internal static class CredentialHelper
    {
        private const string SettingsFile = "daldetropro-bsos-authkey.json";

        internal static AuthCredentials GetCredentialsFromFile(string filePath = null)
        {
            if (filePath == null)
            {
                // Falls back to the current directory when the assembly location yields no
                // directory.
                filePath = Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? Directory.GetCurrentDirectory(),
                    SettingsFile);
            }

            if (!File.Exists(filePath))
            {
                // A missing file returns null rather than throwing, so callers must check for
                // null.
                return null;
            }

            // JSON property values land in ClientId and ClientSecret.
            return JsonConvert.DeserializeObject<AuthCredentials>(File.ReadAllText(filePath));
        }
    }
}
