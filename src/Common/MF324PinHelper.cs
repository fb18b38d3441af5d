/*
 * Reads the pin list for a given chip and package from an XML file embedded in the assembly.
 * GetPins loads the whole resource into an XmlDocument on every call and walks Config, then chip,
 * then package, then the child named "Pins", then each pin. At each level it matches elements by
 * their Name attribute. Each pin becomes a PinDto whose DefName and FucName come from child
 * elements' Value attributes. Nothing is cached between calls.
 */
using BLDC_CTRL1.Models;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace BLDC_CTRL1.Common
{
    public class MF324PinHelper
    {
        /// <summary>
        /// The manifest resource name is the assembly name followed by the resource folder path, so
        /// renaming the assembly changes it.
        /// </summary>
        private string config = $@"{ Assembly.GetExecutingAssembly().GetName().Name}.Sources.MF324Packages.xml";

        public List<PinDto> GetPins(string chipName, string packName)
        {
            var result = new List<PinDto>();

            // This stream goes to the XmlReader with CloseInput set, so closing the reader at the
            // end also closes the stream.
            System.IO.Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(config);

            var readerSetting = new XmlReaderSettings() { IgnoreComments = true, CloseInput = true };
            XmlReader reader = XmlReader.Create(myStream, readerSetting);
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);

            // Names are compared exactly and case-sensitively; if no chip or package matches, the
            // empty list is returned.
            foreach (var chipNode in doc.SelectSingleNode("Config").ChildNodes)
            {
                var chipElem = (XmlElement)chipNode;
                if (chipElem.GetAttribute("Name") == chipName)
                {
                    foreach (var packNode in chipElem.ChildNodes)
                    {
                        var packElem = (XmlElement)packNode;
                        if (packElem.GetAttribute("Name") == packName)
                        {
                            foreach (var pinsNode in packElem.ChildNodes)
                            {
                                var pinsElem = (XmlElement)pinsNode;
                                if (pinsElem.GetAttribute("Name") == "Pins")
                                {
                                    foreach (var pinNode in pinsElem.ChildNodes)
                                    {
                                        var pinElem = (XmlElement)pinNode;
                                        if (pinElem.GetAttribute("Name") != null)
                                        {
                                            var pinTemp = new PinDto();
                                            pinTemp.PinName = pinElem.GetAttribute("Name");
                                            // A pin with no DefName or FucName child leaves that
                                            // property unset; if a name repeats, the last Value
                                            // wins.
                                            foreach (var propNode in pinElem.ChildNodes)
                                            {
                                                var propElem = (XmlElement)propNode;
                                                if (propElem.GetAttribute("Name") == "DefName")
                                                {
                                                    pinTemp.DefName = propElem.GetAttribute("Value");
                                                }
                                                if (propElem.GetAttribute("Name") == "FucName")
                                                {
                                                    pinTemp.FucName = propElem.GetAttribute("Value");
                                                }
                                            }
                                            result.Add(pinTemp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Only the first chip with the requested name is read, and every package under
                    // it whose name matches adds its pins.
                    break;
                }
            }
            reader.Close();
            return result;
        }
    }
}
