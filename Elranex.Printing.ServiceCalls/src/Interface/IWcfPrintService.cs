/*
 * Defines the WCF contract for remote printing: listing printers and reports, then running a
 * report to a printer, to exported bytes, or to email. Each operation's Action and ReplyAction is
 * built from the shared service namespace plus an IPrint path, so the SOAP actions sent and
 * expected must match the ones the server uses.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Model.Types;

namespace Elranex.Printing.ServiceCalls.Interface
{
    [ServiceContract(Namespace = ElranexConstants.SERVICE_NAMESPACE)]
    public interface IWcfPrintService
    {
        [OperationContract(Action = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/GetPrinters",
                           ReplyAction = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/GetPrintersResponse")]
        List<string> GetPrinters();

        [OperationContract(Action = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/GetReports",
                           ReplyAction = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/GetReportsResponse")]
        List<ReportInfo> GetReports();

        [OperationContract(Action = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/ExecuteReportToPrinter",
                           ReplyAction = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/ExecuteReportToPrinterResponse")]
        void ExecuteReportToPrinter(string printer, ReportInfo report, int copy);

        /// <summary>
        /// Returns the rendered report as raw bytes in the requested export format instead of
        /// delivering it anywhere.
        /// </summary>
        [OperationContract(Action = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/ExecuteReportToByteArray",
                           ReplyAction = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/ExecuteReportToByteArrayResponse")]
        byte[] ExecuteReportToByteArray(ReportInfo report, ReportExportFormat format);

        [OperationContract(Action = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/ExecuteReportToEmail",
                           ReplyAction = ElranexConstants.SERVICE_NAMESPACE + "/IPrint/ExecuteReportToEmailResponse")]
        void ExecuteReportToEmail(ReportInfo report, string email, string emailfrom, string subject, string body);
    }
}
