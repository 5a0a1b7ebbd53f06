using System;

namespace PrisaTor.controller
{
    /// <summary>
    /// A card's status as the card portal reports it: one line of service, activation,
    /// expiration, limit, traffic and used, separated by ';'. A shorter reply fills what it holds.
    /// </summary>
    class StatusBean
    {
        private String[] values = { "", "", "", "", "", "" };

        public void parseString(String response)
        {
            String[] parts = response.Split(';');
            for (int i = 0; i < parts.Length && i < values.Length; i++)
            {
                values[i] = parts[i].Trim();
            }
        }

        public String getService() { return values[0]; }

        public String getActivation() { return values[1]; }

        public String getExpiration() { return values[2]; }

        public String getLimit() { return values[3]; }

        public String getTraffic() { return values[4]; }

        public String getUsed() { return values[5]; }
    }
}
