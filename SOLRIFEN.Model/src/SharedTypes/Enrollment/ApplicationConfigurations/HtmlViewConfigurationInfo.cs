/*
 * A named view whose content travels inline as HTML text, identified by a Guid.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations
{
    [DataContract(Name = "HtmlViewConfigurationInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class HtmlViewConfigurationInfo
    {
        [DataMember(Name = "ID")]
        public Guid ID
        {
            get;
            set;
        }

        [DataMember(Name = "Name")]
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the whole markup as one string, so the payload size grows with the page.
        /// </summary>
        [DataMember(Name = "HtmlText")]
        public string HtmlText
        {
            get;
            set;
        }

    }
}
