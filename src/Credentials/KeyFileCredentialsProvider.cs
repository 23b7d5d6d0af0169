/*
 * Loads client credentials from a JSON file; the instance method always looks beside the executing
 * assembly, while the static helper also accepts an explicit path.
 */
using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace Daldetro.Bsos.Api.Client.Credentials
{
    /// <summary>
    /// Temporary solution to save client credentials in a file. 
    /// </summary>
    internal class KeyFileCredentialsProvider : ICredentialsProvider
    {
        private const string SettingsFile = "daldetropro-bsos-authkey.json";

        internal static AuthCredentials GetCredentialsFromFile(string filePath = null)
        {
            if (filePath == null)
            {
                // Falls back to the current working directory when no directory name can be taken
                // from the assembly location.
                string fileDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                             ?? Directory.GetCurrentDirectory();
                filePath = Path.Combine(fileDirectory, SettingsFile);
            }

            // A missing file yields null rather than an exception, so callers must handle a null
            // result.
            if (!File.Exists(filePath))
            {
                return null;
            }

            var json = File.ReadAllText(filePath);
            return JsonConvert.DeserializeObject<AuthCredentials>(json);
        }

        public AuthCredentials GetCredentials()
        {
            return GetCredentialsFromFile(null);
        }
    }
}
