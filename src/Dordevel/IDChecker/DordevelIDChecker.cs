using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Dordevel.IDChecker
{
    /// <summary>
    /// Reads the SDK's tokens from the settings file Resources/DordevelSettings.json, a JSON object
    /// keyed by the TokenType names.
    /// </summary>
    public static class DordevelIDChecker
    {
        private const string SettingsFileName = "DordevelSettings";

        private static Dictionary<string, string> tokens;

        /// <summary>
        /// Null when the settings file holds no such token.
        /// </summary>
        public static string GetTokenByType(TokenType tokenType)
        {
            if (tokens == null)
            {
                tokens = JsonConvert.DeserializeObject<Dictionary<string, string>>(
                    Resources.Load<TextAsset>(SettingsFileName).text);
            }

            string token;
            tokens.TryGetValue(tokenType.ToString(), out token);
            return token;
        }
    }
}
