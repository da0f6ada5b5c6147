/*
 * Reads a single ID into CyveliaNetID, which stays "" until a file is parsed. When
 * CheckExcelAddin.WorkstationInstalled is true, it opens signon.fid in the given directory and
 * takes the file's first line as the ID. Otherwise it reads credentials.fea from
 * CheckExcelAddin.AlvatecUserDataDirLocation as JSON and takes its cyveliaId field.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;
using log4net;

namespace GartaTix.Application.ConfigurationResources
{
    public class SignonFIDAccess
    {
        private string cyveliaNetID;
        public string CyveliaNetID
        {
            get { return cyveliaNetID; }
        }

        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public SignonFIDAccess()
        {
            this.cyveliaNetID = "";
        }
        public void LoadFile(string fileDirectory)
        {
            string path = CheckExcelAddin.WorkstationInstalled ? fileDirectory : CheckExcelAddin.AlvatecUserDataDirLocation;
            string file = CheckExcelAddin.WorkstationInstalled ? "signon.fid" : "credentials.fea";

            try
            {
                using (FileStream fs = new FileStream(Path.Combine(path, file), FileMode.Open, FileAccess.Read))
                {
                    parseFile(fs, CheckExcelAddin.WorkstationInstalled);
                }
            }
            catch (Exception e)
            {
                // Open or parse errors are logged and ignored, so the ID keeps its earlier value.
                logger.Error("Could not open " + file + " file" , e);
            }
        }

        private void parseFile(FileStream fs, bool workstationInstalled)
        {
            string jsonContents = "";
            using(StreamReader sr = new StreamReader(fs))
            {
                if (workstationInstalled)
                {
                    // An empty file makes ReadLine return null, which becomes ""; returning inside
                    // the using block still disposes the reader.
                    cyveliaNetID = sr.ReadLine() ?? "";
                    return;
                }
                else
                {
                    jsonContents = sr.ReadToEnd();
                }
               
            }
            
            // JSON without a cyveliaId field sets the ID to null.
            CyveliaNetId creds = Newtonsoft.Json.JsonConvert.DeserializeObject<CyveliaNetId>(jsonContents);
            this.cyveliaNetID = creds.cyveliaId;

        }

        private class CyveliaNetId
        {
            public string cyveliaId;
        }
 
    }
}
