/*
 * Picks the service base URL and a timeout value from the client's environment.
 */
using System;
using System.Configuration;

namespace Galritec.Client.Framework
{
    class ConfigSettings
    {
        /// <summary>
        /// Retorna a URL padrão do serviço conforme o ambiente do cliente (Stage, Food ou Produção).
        /// </summary>
        public static string GetUrlDefault(string userName = "")
        {
            // The Staging flag wins over the Environment value. Matching is exact and
            // case-sensitive, so a null ClientInfo or any other value falls through to production.
            // A missing app setting falls back to the built-in default.
            if (Program.Staging || Program.ClientInfo?.Environment == "stage")
                return ConfigurationManager.AppSettings["StageUrl"] ?? "https://stage.retail-service.example/";
            else if (Program.ClientInfo?.Environment == "food")
                return ConfigurationManager.AppSettings["FoodUrl"] ?? "https://food.retail-service.example/";
            return ConfigurationManager.AppSettings["ProductionUrl"] ?? "https://www.retail-service.example/";
        }

        public static int GetTimeout()
        {
            // Returns 10 for the "food" environment and 30 otherwise, including when ClientInfo is
            // null.
            if (Program.ClientInfo?.Environment == "food")
                return 10;
            return 30;
        }
    }
}
