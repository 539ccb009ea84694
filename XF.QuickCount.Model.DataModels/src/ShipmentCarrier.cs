/*
 * Serializable carrier record whose Image bytes decide how it is shown. ShowImage and ShowName are
 * exact opposites, so exactly one of them is true: a view shows either the image or the name.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace XF.QuickCount.Model.DataModels
{


    [Serializable]
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ShipmentCarrier
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public byte[] Image { get; set; }

        public bool ShowImage => this.Image != null && this.Image.Length > 0;
        public bool ShowName => this.Image == null || this.Image.Length == 0;

        public ImageSource ImageSource
        {
            get
            {
                if (this.Image != null && this.Image.Length > 0)
                {
                    return ImageSource.FromStream(() => new MemoryStream(this.Image));
                }

                // With no image bytes the source is a placeholder file rather than null, so a
                // bound image view always has something to load.
                return ImageSource.FromFile("picking_placeholder.png");
            }
        }
    }
}
