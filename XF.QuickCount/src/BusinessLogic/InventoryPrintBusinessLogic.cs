/*
 * Prints a box label by sending the "logisticsDlvNoteLabel" report, parameterised with the given
 * id, to a named printer through the print service inherited from PrintBusinessLogic. The new
 * modifier hides the base class's PrintBoxLabel, so this version runs only when it is called
 * through an InventoryPrintBusinessLogic reference.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Elranex.Printing.ServiceCalls.Interface;
using Model.ViewModels;
using Model.Types;
using RalmeRex.Printers.BusinessLogic;

namespace XF.QuickCount.BusinessLogic
{
    public class InventoryPrintBusinessLogic : PrintBusinessLogic
    {
        public InventoryPrintBusinessLogic(IPrintersUtil printersUtil) : base(printersUtil)
        {
        }

        public new async Task PrintBoxLabel(string id, string printer, int copies)
        {
            try
            {
                // A missing print service is reported as an ArgumentNullException naming the
                // printing server URL setting, before any report is built.
                if (_prntServ == null)
                {
                    throw new ArgumentNullException($"We couldn't find a URL for {SettingsKey.QuickCountPrintingServerUrl.ToString()}.\nYou might need to reenroll.");
                }
                var reportInfo = new ReportInfo
                {
                    Name = "logisticsDlvNoteLabel",
                    Parameters = new List<ParmInfo>
                                    {
                                        new ParmInfo
                                            {
                                                // The report takes one parameter, "Id", set to the
                                                // id argument.
                                                Name = "Id",
                                                Value = id
                                            },
                                    }
                };

                _prntServ.ExecuteReportToPrinter(printer, reportInfo, copies);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

    }
}
