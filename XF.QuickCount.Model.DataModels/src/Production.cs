/*
 * Serializable production order record exchanged as a data contract, with read-only display
 * properties built from its fields. Title, Subtitle and SubtitleTwo format ids and names for
 * display and pass fixed labels through Translated. ImageSource turns the stored Image bytes into
 * a Xamarin.Forms image.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Xamarin.Forms;
using SOLRIFEN.Tools;
using System.IO;
using Model.Tools;

namespace XF.QuickCount.Model.DataModels
{
	[DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
	public class Production
	{
		[DataMember]
		public string Id{ get; set;}
		[DataMember]
		public ProductionEnum ProductionStatus{ get;set; }
		[DataMember]
		public List<ProductionRoute> ProductionRoutes{ get; set;}
		[DataMember]
		public string ProductionId { get; set;}
		[DataMember]
		public string SelectedJournalId { get; set;}
		[DataMember]
		public string OperationalId { get; set;}
		[DataMember]
		public string ItemName { get; set;}
		[DataMember]
		public string ItemId { get; set;}
		[DataMember]
		public inventdimcontainer InventDim { get; set;}
		[DataMember]
		public DateTime ProductionDate { get; set;}
		[DataMember]
		public int Scrap { get; set;}
		[DataMember]
		public double Qty { get; set;}
		[DataMember]
		public double CompletedQty { get; set; }
		[DataMember]
		public List<ProductionPickTicket> OpenProductionPicks { get; set;}

        /// <summary>
        /// With ProductionId "P1" and OperationalId "20" this yields "P1 | Op. 20", with the "Op."
        /// label translated first.
        /// </summary>
        public string Title => $"{this.ProductionId} | {"Op.".Translated()} {this.OperationalId}";

        /// <summary>
        /// A null SelectedJournalId shows as " - " after the translated label; an empty string is
        /// shown as it is.
        /// </summary>
        public string Subtitle => $"{"Journal".Translated()} {this.SelectedJournalId ?? " - "}";

        public string SubtitleTwo => !Util.IsNullOrWhiteSpace(this.ItemName) ? this.ItemName : this.ItemId;

        public string OpenProductionPicksCountStr => $"({this.OpenProductionPicks?.Count ?? 0})";

        [DataMember]
        public byte[] Image { get; set; }

        public ImageSource ImageSource
        {
            get
            {
                // With no bytes there is no image, so the caller gets null rather than an empty
                // stream.
                if (this.Image == null || this.Image.Length == 0)
                {
                    return null;
                }

                // The factory builds a new MemoryStream over Image each time the source asks for
                // one, so repeated loads never share a stream that has already been read.
                return ImageSource.FromStream(() => new MemoryStream(this.Image));
            }
        }

        [DataMember]
        public bool CloseProduction { get; set; }
	}

}
