/*
 * Acts as a WCF client for the print service: each report method forwards its arguments unchanged
 * to the channel that ClientBase opens for the given binding and address, and returns that
 * channel's result.
 */
using SOLRIFEN.WCF.Tools;
using Model.Types;
using Elranex.Printing.ServiceCalls.Interface;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Elranex.Printing.ServiceCalls.Droid.Services
{
  public class WcfPrintService : ClientBase<IWcfPrintService>, IWcfPrintService, IDisposable
  {
    public WcfPrintService() { }

    // This WCF client has no endpoint configuration files, so there are no configuration-name constructors.

    public WcfPrintService(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

    /// <summary>
    /// Only stored; no method shown here reads it or sends it with a call.
    /// </summary>
    public ElranexServiceHeader ElranexServiceHeader { get; set; }

    #region Print Report
    public List<string> GetPrinters()
    {
      return Channel.GetPrinters();
    }

    public List<ReportInfo> GetReports()
    {
      return Channel.GetReports();
    }

    public void ExecuteReportToPrinter(string printer, ReportInfo report, int copy)
    {
      // No range check is made on copy here; it is forwarded as given.
      Channel.ExecuteReportToPrinter(printer, report, copy);
    }

    public byte[] ExecuteReportToByteArray(ReportInfo report, ReportExportFormat format)
    {
      return Channel.ExecuteReportToByteArray(report, format);
    }

    public void ExecuteReportToEmail(ReportInfo report, string email, string emailfrom, string subject, string body)
    {
      Channel.ExecuteReportToEmail(report, email, emailfrom, subject, body);
    }

    #endregion

    #region IDisposable Support

    public void Dispose()
    {
      // Abort ends the channel at once, even if it is faulted, before Close and the inner
      // channel's own disposal.
      Abort();
      Close();
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        (InnerChannel as IDisposable)?.Dispose();
      }
    }

    ~WcfPrintService()
    {
      // Passes false, so the inner channel is left alone here; an explicit Dispose releases it and
      // suppresses this finalizer.
      Dispose(false);
    }

    #endregion
  }
}
