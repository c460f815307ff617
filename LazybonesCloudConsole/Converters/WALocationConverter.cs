/*
 * Supplies the property grid with a fixed drop-down of the location names that the current
 * subscription's location service returns, read from its XML answer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace LazybonesCloudConsole.Converters
{
    /// <summary>
    /// Offers the subscription's datacenter locations as the values of a location property.
    /// </summary>
    public class WALocationConverter : StringConverter
    {
        /// <summary>
        /// Returning true makes the property grid show a drop-down list.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive means only listed names are accepted, not free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> locations = new List<string>();
            string requestID = null;

            // Without a loaded subscription there is nothing to offer.
            if (Global.ServiceContext == null)
                return new StandardValuesCollection(locations);

            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external DTDs and entities in the response are not fetched.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(Global.ServiceContext.LocationService.GetLocations(out requestID));
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            // The response uses this default namespace, so the XPath needs a prefix bound to it to
            // match any node.
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");
            foreach (XmlNode location in xmldoc.SelectNodes("//s:Locations/s:Location/s:Name", nsmgr))
                locations.Add(location.InnerText);

            return new StandardValuesCollection(locations);
        }
    }
}
