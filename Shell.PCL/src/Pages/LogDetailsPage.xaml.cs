/*
 * Shows the details of the log held in Tool.SelectedLog and lets the user share them as text. The
 * constructor copies the log's name, date, duration and content into the page's text controls and
 * sets one font on them and the four labels. It then builds a plain-text block from the same
 * labels and values, which the share button hands to Xamarin.Essentials' Share. Tool.SelectedLog
 * must be set before the page is created.
 */
using System;
using SOLRIFEN.Tools;
using Model.Tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Shell.PCL.Pages
{
    public partial class LogDetailsPage : ContentPage
    {
        /// <summary>
        /// Filled once in the constructor, so later edits to the text controls do not change what
        /// is shared.
        /// </summary>
        readonly System.Text.StringBuilder str;

        public LogDetailsPage()
        {
            InitializeComponent();
            // Tool.SelectedLog is read four times here and must not be null.
            txtLog.Text = Tool.SelectedLog.Name;
            txtDateTime.Text = Tool.SelectedLog.Date.ToString();
            txtDuration.Text = Tool.SelectedLog.Duration.ToString();
            txtContent.Text = Tool.SelectedLog.Content;

            // Device.OnPlatform picks the value for the running platform; the Android value names
            // the font file and, after '#', the family.
            txtLog.FontFamily = Device.OnPlatform(
         iOS: "Slabo13px-Regular",
         Android: "Slabo13px-Regular.ttf#Slabo 13px",
         WinPhone: null);
            txtDateTime.FontFamily = Device.OnPlatform(
         iOS: "Slabo13px-Regular",
         Android: "Slabo13px-Regular.ttf#Slabo 13px",
         WinPhone: null);
            txtDuration.FontFamily = Device.OnPlatform(
         iOS: "Slabo13px-Regular",
         Android: "Slabo13px-Regular.ttf#Slabo 13px",
         WinPhone: null);
            txtContent.FontFamily = Device.OnPlatform(
         iOS: "Slabo13px-Regular",
         Android: "Slabo13px-Regular.ttf#Slabo 13px",
         WinPhone: null);

            lbl1.FontFamily = Device.OnPlatform(
         iOS: "Slabo13px-Regular",
         Android: "Slabo13px-Regular.ttf#Slabo 13px",
         WinPhone: null);
            lbl2.FontFamily = Device.OnPlatform(
         iOS: "Slabo13px-Regular",
         Android: "Slabo13px-Regular.ttf#Slabo 13px",
         WinPhone: null);
            lbl3.FontFamily = Device.OnPlatform(
         iOS: "Slabo13px-Regular",
         Android: "Slabo13px-Regular.ttf#Slabo 13px",
         WinPhone: null);
            lbl4.FontFamily = Device.OnPlatform(
         iOS: "Slabo13px-Regular",
         Android: "Slabo13px-Regular.ttf#Slabo 13px",
         WinPhone: null);
            lbl1.Font = Font.SystemFontOfSize(16, FontAttributes.Bold);
            lbl2.Font = Font.SystemFontOfSize(16, FontAttributes.Bold);
            lbl3.Font = Font.SystemFontOfSize(16, FontAttributes.Bold);
            lbl4.Font = Font.SystemFontOfSize(16, FontAttributes.Bold);


            // Each label is followed by its value and an empty line, giving four label-value
            // pairs.
            str = new System.Text.StringBuilder();
            str.AppendLine(lbl1.Text);
            str.AppendLine(txtLog.Text);
            str.AppendLine();

            str.AppendLine(lbl2.Text);
            str.AppendLine(txtDateTime.Text);
            str.AppendLine();

            str.AppendLine(lbl3.Text);
            str.AppendLine(txtDuration.Text);
            str.AppendLine();

            str.AppendLine(lbl4.Text);
            str.AppendLine(txtContent.Text);
            str.AppendLine();

            // The share sheet gets the built text and the translated "Share" string as its title.
            btnShare.Clicked += async (sender, e) => await Share.RequestAsync(new ShareTextRequest(str.ToString(), TranslationService.Translated("Share")));
        }
    }
}
