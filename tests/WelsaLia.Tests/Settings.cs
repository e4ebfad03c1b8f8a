using System;
using System.Configuration;
using System.IO;
using System.Xml;
using WelsaLia.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelsaLia.Tests
{
    public static class Settings
    {
        private static WXStubServer stub;

        // Starts the stand-in once, where this run's url_wxapi points, with its appid and secret.
        public static void StartStub()
        {
            if (stub == null)
            {
                stub = new WXStubServer(ConfigurationManager.AppSettings["url_wxapi"] + "/", ConfigurationManager.AppSettings["wxcard_appId"], ConfigurationManager.AppSettings["wxcard_secret"]);
                stub.Start();
            }
        }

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
