using System;
using System.IO;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelsaLia.Tests
{
    public static class Settings
    {
        // Runs the callback in a new AppDomain whose config file is this run's with the given
        // appSettings (key, value, key, value...) changed, and gives back what it left as "result".
        public static object RunWith(CrossAppDomainDelegate callback, params string[] settings)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            for (int i = 0; i < settings.Length; i += 2)
            {
                XmlElement add = (XmlElement)doc.SelectSingleNode("/configuration/appSettings/add[@key='" + settings[i] + "']");
                add.SetAttribute("value", settings[i + 1]);
            }
            string file = Path.GetTempFileName();
            doc.Save(file);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = file;
            AppDomain domain = AppDomain.CreateDomain("settings", null, setup);
            try
            {
                domain.DoCallBack(callback);
                return domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(file);
            }
        }
    }
}
