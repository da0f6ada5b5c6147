/*
 * Reads the sign-on serial and username from a JSON credentials file into FileSettings, which
 * starts with both set to "Unknown". CheckExcelAddin.WorkstationInstalled decides both the
 * directory and the file. When it is true, the code opens signon.fcr in the passed directory;
 * otherwise it opens credentials.fea in CheckExcelAddin.AlvatecUserDataDirLocation. LoadFile opens
 * the chosen file and passes the stream to parseFile, which deserializes the matching credential
 * shape and overwrites both entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;

namespace GartaTix.Application.ConfigurationResources
{
    public class SignonFCRAccess
    {
        private Dictionary<string, string> fileSettings;
        public Dictionary<string, string> FileSettings
        {
            get { return fileSettings; }
            set { fileSettings = value; }
        }
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SignonFCRAccess()
        {
            this.fileSettings = new Dictionary<string, string>();
            // These defaults remain if LoadFile fails, so both keys are present unless
            // FileSettings is replaced.
            fileSettings.Add("Serial", "Unknown");
            fileSettings.Add("Username", "Unknown");
        }

        public void LoadFile(string fileDirectory)
        {
            string path = CheckExcelAddin.WorkstationInstalled ? fileDirectory : CheckExcelAddin.AlvatecUserDataDirLocation;
            string file = CheckExcelAddin.WorkstationInstalled ? "signon.fcr" : "credentials.fea";

            try
            {
                using (FileStream fs = new FileStream(Path.Combine(path, file), FileMode.Open, FileAccess.Read))
                {
                    parseFile(fs, CheckExcelAddin.WorkstationInstalled);
                }
            }
            catch (Exception e)
            {
                // Any failure, from a missing file to malformed JSON, is logged and swallowed,
                // leaving the earlier values in place.
                logger.Error("Could not open " + file + " file" , e);
            }
        }
        
        private void parseFile(FileStream fs, bool workstationInstalled) 
        {
            string jsonContents = "";
            // Disposing the reader also closes fs, before the outer using disposes it again.
            using (StreamReader sr = new StreamReader(fs))
            {
                jsonContents = sr.ReadToEnd();
            }
            // The two formats name the serial field differently: serial_number in the workstation
            // file and serial otherwise; a field missing from the JSON sets its entry to null.
            if(workstationInstalled)
            {
                WorkstationCredentials creds = Newtonsoft.Json.JsonConvert.DeserializeObject<WorkstationCredentials>(jsonContents);
                this.fileSettings["Serial"] = creds.serial_number;
                this.fileSettings["Username"] = creds.username;
            }
            else
            {
                OfficeLiteCredentials creds = Newtonsoft.Json.JsonConvert.DeserializeObject<OfficeLiteCredentials>(jsonContents);
                this.fileSettings["Serial"] = creds.serial;
                this.fileSettings["Username"] = creds.username;
            }
            
        }

        private class WorkstationCredentials
        {
            public string username;
            public string serial_number;
        }

        private class OfficeLiteCredentials
        {
            public string username;
            public string serial;
        }

    }
}
