/*
 * Supplies the fare and stop files from resources packaged with the application under TestFiles/.
 * Each file is wrapped as a GTFSFile with its path, name and resource stream.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Resources;
using BingVis.SilverlightClient.Common;


namespace BingVis.SilverlightClient.GoogleTransit
{
    public class SilverlightFileLoader : IFileLoader
    {
        #region private members
        const string filePath = "TestFiles/";
        string[] fileNames = { "8-12-2009_faresCompressed.txt", "stops.txt" };
        #endregion

        #region constructors
        /// <summary>
        /// default constructor
        /// </summary>
        public SilverlightFileLoader()
        {
            
        }
        #endregion

        #region properties
        public IEnumerable<IGTFSFile> Files
        {
            get 
            {
                StreamResourceInfo sri;
                // Files is an iterator, so each resource stream is opened only as the sequence is
                // enumerated. Enumerating it again opens new streams.
                foreach (string filename in fileNames)
                {
                    sri = Application.GetResourceStream(new Uri(filePath + filename, UriKind.Relative));
                    yield return new GTFSFile(filePath + filename, filename, sri.Stream);
                }
            }
        }
        #endregion
    }
}
