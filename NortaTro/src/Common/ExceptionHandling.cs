/*
 * Appends an error text to ApplicationLogs.log in the device's documents folder. Unless the caller
 * asks for a log-only entry, it also sends that text to the backend when a user ID and business
 * unit are known. Any failure while logging is printed to the console and swallowed, so calling
 * this method never throws.
 */
#region NUSINGS
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Globalization;
using GARDETRA.Jalvavia.API.constants;
using NortaTro.PopupScreens;
using NortaTro.BOs;
using NortaTro.Tables;
using Rg.Plugins.Popup.Extensions;
using NortaTro.Converter;
using NortaTro.Dependencies;
#endregion

namespace NortaTro.Common
{
    public class ExceptionHandling
    {
        #region EXCEPTION
        /// <summary>
        /// To get Exception data
        /// </summary>
        /// <param name="getException">Get Exceptions</param>
        public static void writeExceptionData(string getException,bool islogonly=false)
        {
            try
            {
               
                string strFilePath;
                // Both values must be non-blank for the backend send; with either one missing, the
                // entry is still written to the file.
                bool apiIsvalid = !string.IsNullOrWhiteSpace(APPConstants.UserID) && !string.IsNullOrWhiteSpace(APPConstants.BU);
                // Null, empty or whitespace text writes nothing and sends nothing.
                if (!string.IsNullOrWhiteSpace(getException))
                {
                    #region CHECK DEVICE TYPE
                    // iOS finds the documents folder through .NET; other platforms ask their
                    // IFileHelper implementation.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    }
                    else
                    {
                        strFilePath = DependencyService.Get<IFileHelper>().DocumentFilePath;
                    }
                    #endregion
                    // The true flag opens the file for appending, so entries build up across calls
                    // and the file is created on first use.
                    using (var streamWriter = new StreamWriter(Path.Combine(strFilePath, "ApplicationLogs.log"), true))    // Log file path
                    {
                        streamWriter.WriteLine(Environment.NewLine + Environment.NewLine);
                        streamWriter.WriteLine("****************************************************************************");
                        // Local time, written with the invariant culture as month/day/year and a
                        // 12-hour clock with an AM/PM marker.
                        streamWriter.WriteLine("Exception Occurred on :" + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture));
                        streamWriter.WriteLine(getException);
                        streamWriter.WriteLine("****************************************************************************");
                        streamWriter.WriteLine(Environment.NewLine + Environment.NewLine);
                    }
                    if(!islogonly)
                    {
                        if (apiIsvalid)
                        {
                            ////Call api
                            ExceptionBO exceptionBO = new ExceptionBO();
                            exceptionBO.userID = APPConstants.UserID;
                            exceptionBO.BUSINESS_UNIT = APPConstants.BU;
                            exceptionBO.EXCEPTION_DESC = getException;
                            // The returned task is not awaited, so this method returns without
                            // waiting for the upload to finish.
                            APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.InsertLogsExeption, exceptionBO, Enums.APIType.GARDETRAMobile, true);
                        }
                    }
                   
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion
    }
}
