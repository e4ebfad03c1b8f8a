/*
 * Groups a provider factory, null until set, with a connection name, provider name and connection
 * string, all starting empty.
 */
using System;
using System.Data.Common;

namespace WelsaLia.Utils
{
    public class DbConnSettings
    {
        public DbProviderFactory ProviderFactory;

        public string ConnName = String.Empty;
        public string ProviderName = String.Empty;
        public string ConnStr = String.Empty;
    }
}
