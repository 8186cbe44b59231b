/*
 * Scans a chosen folder tree and pairs LED raw data logs with the flow test logs for the same slot
 * and serial. button1_Click asks for a folder and passes it to CheckDir, which recurses into
 * subfolders and then hands each folder to CheckFiles. CheckFiles parses every flow test log in
 * the folder into timestamped lines keyed by file name. It then splits each raw data file name
 * into slot, serial and PG number, and passes these with the matching flow test lines to
 * DecodeFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MiviZo.GenesisToolBox
{
    public partial class FrmRawDataArchive : Form
    {
        public FrmRawDataArchive()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            

            DialogResult result  =   folderDlg.ShowDialog();

            if (result == DialogResult.OK)
            {
                DirectoryInfo selDir    =   new DirectoryInfo(folderDlg.SelectedPath);
                CheckDir(selDir);
                foreach (var item in selDir.GetDirectories())
                {

                    CheckDir(item);

                }
            }


        }

        /// <summary>
        /// Subfolders are handled before the folder's own files, so the deepest folders are
        /// processed first.
        /// </summary>
        private void CheckDir(DirectoryInfo directoryInfo)
        {
            foreach (var item in directoryInfo.GetDirectories())
            {

                CheckDir(item);

            }

            CheckFiles(directoryInfo);
        }

        private void DecodeFile(string Slot, string SerialNumber, string PGNr, string[] Raw, List<BaseLine> measurement)
        {
            // An empty raw file makes First throw InvalidOperationException, and the first and
            // last lines must also meet decodeBaseLine's length rules.
            BaseLine slotBaseSerial         =   decodeBaseLine(Raw.First());
            BaseLine slotBaseSerialDate     =   decodeBaseLine(Raw.Last());

            foreach (var item in Raw)
            {
                decodeRawLine(item);
            }
            
        }

        private RawLine decodeRawLine(string line)
        {
            RawLine rawLine         =   new RawLine();

            return rawLine;

        }
        private BaseLine decodeBaseLine(string line)
        {
            DateTime slotBaseSerialDatetime;

            // The first 24 characters hold the timestamp, and a string that does not parse leaves
            // the DateTime.MinValue default. A line shorter than 24 characters throws
            // ArgumentOutOfRangeException here.
            DateTime.TryParse(line.Substring(0, 24), out slotBaseSerialDatetime);


            // Character 24 is skipped as a separator and the rest becomes RawText, so a
            // 30-character line gives a 5-character RawText. A line of exactly 25 characters gives
            // an empty RawText, and one of 24 throws on Substring(25).
            BaseLine slotBaseSerial         =   new BaseLine()
            {
                LineDate      =   slotBaseSerialDatetime,
                RawText     =   line.Substring(25) 
            };
            return slotBaseSerial;

        }

        private List<BaseLine> decodeBaseLines(string[] line)
        {
            List< BaseLine> baseLines = new List<BaseLine>();

            foreach (var item in line)
            {
                // The catch rethrows unchanged, so one malformed line stops the whole file and the
                // exception reaches the folder scan.
                try
                {
                    baseLines.Add(decodeBaseLine(item));

                }
                catch (Exception)
                {

                    throw;
                }
            }

            return baseLines;
        }

        private void CheckFiles(DirectoryInfo directoryInfo)
        {
            FileInfo[] metersFiles =    directoryInfo.GetFiles("Meter_SlotSlot_*_FlowTest.log", SearchOption.TopDirectoryOnly);
            // Keys are file names from a single directory listing, so Add never meets a duplicate.
            Dictionary<string, List< BaseLine>> BaseLines  = new Dictionary<string, List<BaseLine>>();

            foreach (var item in metersFiles)
            {
                BaseLines.Add(item.Name,decodeBaseLines(File.ReadAllLines(item.FullName)));
            }
            FileInfo[] pgFiles   = directoryInfo.GetFiles("LedRawData_Slot_*", SearchOption.TopDirectoryOnly);


            foreach (var item in pgFiles)
            {
                // Only raw data files with a PG part are decoded, and the split below needs at
                // least five underscore-separated parts.
                if (item.Name.Contains("_PG"))
                {
                    string[]    filenamedata    =   item.Name.Split('_');

                    // For "LedRawData_Slot_3_SN1234_PG2" this gives slot "3", serial "1234" and PG
                    // number "2", and the lookup key becomes
                    // "Meter_SlotSlot_3_SN1234_FlowTest.log".
                    string slot = filenamedata[2];
                    string serial = filenamedata[3].Replace("SN","");
                    string pgNumber = filenamedata[4].Replace(", Port", "").Replace("PG", "");
                    string[] raw = File.ReadAllLines(item.FullName);
                    List<BaseLine> measurement = new List<BaseLine>();
                    // When no flow test log matches, TryGetValue leaves measurement null instead of
                    // the new empty list.
                    BaseLines.TryGetValue("Meter_SlotSlot_" + slot + "_SN"+serial+"_FlowTest.log", out measurement);

                    DecodeFile(slot, serial, pgNumber, raw, measurement);
                
                } 
            }

        }

        private class BaseLine
        {
            public DateTime LineDate { get; set; }
            public string RawText { get; set; }
            public int LineNr { get; set; }
        }

        private class RawLine : BaseLine
        {

        }
    }
}
