// A stand-in for the e-invoice SOAP service, served by WXStubServer on /einv. It is not the
// e-invoice platform: it answers einvCall and einvSafePtCall with a reply made from the code and
// cont it received, so a caller sees that its input came through.
using System.Text;
using System.Xml;

namespace WelsaLia.Stubs
{
    public class EInvStub
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServiceNs = "http://service.einv/";

        public static string Answer(byte[] request)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Encoding.UTF8.GetString(request));
            XmlNode call = doc.GetElementsByTagName("Body", SoapNs)[0].FirstChild;
            string cont = "", code = "";
            foreach (XmlNode child in call.ChildNodes)
            {
                if (child.LocalName == "cont") cont = child.InnerText;
                if (child.LocalName == "code") code = child.InnerText;
            }

            XmlDocument reply = new XmlDocument();
            XmlElement envelope = reply.CreateElement("s", "Envelope", SoapNs);
            XmlElement body = reply.CreateElement("s", "Body", SoapNs);
            XmlElement response = reply.CreateElement("ns", call.LocalName + "Response", ServiceNs);
            XmlElement ret = reply.CreateElement("return");
            ret.InnerText = call.LocalName + " code=" + code + " cont=" + cont;
            reply.AppendChild(envelope).AppendChild(body).AppendChild(response).AppendChild(ret);
            return reply.OuterXml;
        }
    }
}
