/*
 * Sorts raw AIS log lines into one output file per requested six-degree longitude zone.
 * ParseZoneList turns the comma-separated zone list into longitude bands in m_pAOI, opens a writer
 * per zone and creates per-zone MMSI lists. FilterData then reads each matching input file line by
 * line, decodes the !AIVDM sentence through the Wrapper's XML output, and copies the original line
 * to the zone whose band holds the position. Vessels seen in a zone pull their later type 5
 * messages into that zone's file, while type 24 lines go to every zone. The zone list must be
 * parsed before any line is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections;
using AISWrapper;

namespace AISFilter
{
    public class AISParser
    {
        #region Data

        /// <summary>
        /// Band table filled by ParseZoneList; GetUTMZone on it maps a decoded position to a zone
        /// number, or to -1 when no band holds it.
        /// </summary>
        private Areas m_pAOI = new Areas();
        /// <summary>
        /// Message type whose lines are copied to every zone file without decoding or a position
        /// test.
        /// </summary>
        private const int m_cStaticDataReportType = 24;

        private string m_sInputDirectory;
        /// <summary>
        /// Used as a path stem: ParseZoneList strips its extension and appends _Zone_ plus the zone
        /// text, so out\ships.txt with zone 10 gives out\ships_Zone_10.txt.
        /// </summary>
        private string m_sOutputDirectory; //Directory to write output of filtered files:\folder\filename
        private int m_iInterval;
        /// <summary>
        /// Comma-separated zone numbers such as 10,11,12; each entry becomes a band, a writer and
        /// two MMSI lists.
        /// </summary>
        private string m_sZones;
        /// <summary>
        /// Search pattern passed to Directory.GetFiles, such as *.txt; files are processed in the
        /// order GetFiles returns them.
        /// </summary>
        private string m_sPattern;
        #endregion

        #region Accessors

        public string InputDirectory
        {
            get { return m_sInputDirectory; }
            set { m_sInputDirectory = value; }
        }

        public string OutputDirectory
        {
            get { return m_sOutputDirectory; }
            set { m_sOutputDirectory = value; }
        }

        public int Interval
        {
            get { return m_iInterval; }
            set { m_iInterval = value; }
        }

        public string Pattern
        {
            get { return m_sPattern; }
            set { m_sPattern = value; }
        }

        public string Zones
        {
            get { return m_sZones; }
            set { m_sZones = value; }
        }

        #endregion

        #region Public Methods   
          /// <summary>
          /// Returns false after printing the exception and waiting for a key; any exception
          /// outside the per-line read handler aborts the whole run, including later files, and
          /// the zone files keep what was written before it.
          /// </summary>
          public bool FilterData()
        {
            bool bReturn = false;
            string sMessage = "";
            string sMessage2 = "";
            string sLine = "";
            // Declared outside the try so the finally block can close whatever writers exist; it
            // stays empty if ParseZoneList throws.
            Hashtable UTMWriters = new Hashtable();
            try
            {
                // Maps a zone number to the MMSI strings of vessels whose position reports were
                // written to that zone. It is shared across all input files, so a type 5 message
                // in a later file still follows a vessel seen earlier.
                Hashtable VoyageList = new Hashtable();

                // Maps a zone number to the base station MMSIs already written to that zone, so
                // each station's report goes to a zone at most once per run.
                Hashtable BaseList = new Hashtable();
                UTMWriters = ParseZoneList(m_sZones, ref VoyageList, ref BaseList);
        
                // One XmlDocument is reused for every message; each LoadXml replaces the previous
                // message's content.
                XmlDocument pDoc = new XmlDocument();
                XmlElement pNode;
                Wrapper pWrapper = new Wrapper();
                //Filter all certain attributes of the zone
                //MessageType 1: parse and get MMSI, Lng, Lat, and time 
                //MessgeType 4: parse and get MMSI, Lng, Lat, and time 
                // For each file in the list, parse and filter, and Message Type 5

            string[] sFiles = Directory.GetFiles(m_sInputDirectory,m_sPattern);
            // Maps an MMSI to the time of that vessel's most recently written position report.
            Hashtable Latest = new Hashtable();
            // Captures the digits after c: in the text before the sentence. They are read as
            // seconds since 1970 and used when the decoded message has no Time element.
            Regex r = new Regex(@"c:(\d+)",RegexOptions.None);
            Match pMatch;
            DateTime Datetime1970 = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            foreach (string sFile in sFiles)
            {
                Console.WriteLine(string.Format("{0} {1}", Path.GetFileName(sFile), DateTime.Now.ToString()));
                int PercentCompleted = 0;
                Console.Write(string.Format("Percent complete: {0}%\r", PercentCompleted));

                // Disposed in the inner finally, so the file is released even when a parse error
                // ends the run.
                StreamReader pSRAIS = new StreamReader(sFile); 
                int iMsgType;
                int iMMSI;
                int iZone;
                double dLng;
                double dLat;
                DateTime dtTime;
                StreamWriter pSW;
                try
                {
                    while (!pSRAIS.EndOfStream)
                    {
                        try
                        {
                            sMessage = pSRAIS.ReadLine();
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                            // An unreadable line becomes empty, which fails the !AIVDM test below
                            // and is skipped.
                            sMessage = "";
                        }

                        // k is -1 when the tag is absent and 0 when the line starts with it; in
                        // both cases the whole line serves as sentence and as time text. Only k >
                        // 0 splits off a prefix: c:3600 !AIVDM,... splits into the time text
                        // c:3600 and a sentence starting at !AIVDM.
                        int k = sMessage.IndexOf("!AIVDM", 0);
                        // t stays 0 unless a timestamp is found, and the checks below treat 0 as
                        // having no timestamp.
                        int t = 0;
                        string sTime;
                        if (k <= 0)
                        {
                            sLine = sMessage;
                            sTime = sMessage;
                        }
                        else
                        {
                            sLine = sMessage.Substring(k);
                            sTime = sMessage.Substring(0,k);
                        }
                          
                        pMatch = r.Match(sTime);
                        if (pMatch.Groups.Count >1)
                        {
                            try
                            {
                                // Digits beyond the int range make Parse throw; the line is then
                                // still processed with t = 0.
                                t = int.Parse(pMatch.Groups[1].Value);
                            }
                            catch
                            {
                                Console.WriteLine("Invalid time: {0}", pMatch.Groups[1].Value);
                            }
                        }

                        // Lines without the tag, including prefix-only or empty ones, skip
                        // decoding but still count toward progress.
                        if (sLine.StartsWith("!AIVDM"))
                        {
                        iMsgType = pWrapper.GetMessageType(sLine);
                        // A type 5 message spans two sentences, so the following line is consumed
                        // as its second part with its prefix dropped; that line is not processed
                        // on its own.
                        if (iMsgType == 5)
                        {
                            // ReadLine returns null at end of stream; a type 5 sentence on the
                            // last line is then paired with an empty line and dropped.
                            string sNextLine = pSRAIS.ReadLine() ?? string.Empty;
                            k = sNextLine.IndexOf("!AIVDM", 0);
                            if (k <= 0)
                            {
                                sMessage2 = sNextLine;
                            }
                            else
                            {
                                sMessage2 = sNextLine.Substring(k);
                            }
                        }
                        else
                        {
                            // Reset so that a second part read for an earlier type 5 line is not
                            // carried into this one.
                            sMessage2 = string.Empty;
                        }

                        switch (iMsgType)
                        {
                            // Position reports: decode, locate, and copy the raw line, timestamp
                            // prefix included, to the zone whose band holds the position.
                            case 1:
                            case 2:
                            case 3:
                            case 18:
                            case 19:
                                string sMsg = pWrapper.ParseMessage(sLine, "");
                                // With an empty result from the wrapper, the line is dropped.
                                if (sMsg != string.Empty)
                                {
                                    pDoc.LoadXml(sMsg);
                                    pNode = (XmlElement)pDoc.SelectSingleNode("//Message/MMSI");
                                    // MMSI, Longitude and Latitude must all be present and
                                    // numeric; otherwise this throws and the outer catch ends the
                                    // run.
                                    iMMSI = int.Parse(pNode.InnerText);


                                    pNode = (XmlElement)pDoc.SelectSingleNode("//Message/Longitude");
                                    dLng = double.Parse(pNode.InnerText);

                                    pNode = (XmlElement)pDoc.SelectSingleNode("//Message/Latitude");
                                    dLat = double.Parse(pNode.InnerText);
                                    
                                    pNode = (XmlElement)pDoc.SelectSingleNode("//Message/Time");
                                    
                                    // A report is kept only if it has a time. The decoded Time
                                    // element wins, else the prefix seconds are used, so t = 3600
                                    // gives the epoch plus one hour. With neither, the line is
                                    // dropped.
                                    if (pNode != null || t > 0)
                                    {
                                        if (pNode != null)
                                        {      
                                             // ParseExact throws on any other layout, unlike the
                                             // TryParseExact used for type 4, so a malformed Time
                                             // ends the run.
                                             dtTime = DateTime.ParseExact(pNode.InnerText, "yyyy-MM-dd HH:mm:ss", new System.Globalization.CultureInfo("en-US"));    
                                        }
                                        else
                                        {
                                            dtTime = Datetime1970.AddSeconds(t);
                                        }

                                        iZone = m_pAOI.GetUTMZone(dLng, dLat);
                                        // A value of zero or less means no registered band holds
                                        // the position, since GetUTMZone returns -1 then.
                                        if (iZone > 0)
                                        {
                                            // Both branches write the same line; they differ only
                                            // in adding the MMSI's time to Latest or updating it.
                                            if (!Latest.ContainsKey(iMMSI))
                                            {
                                                Latest.Add(iMMSI, dtTime);
                                                pSW = (StreamWriter)UTMWriters[iZone];
                                                pSW.WriteLine(sMessage);

                                            }
                                            else
                                            {
                                                Latest[iMMSI] = dtTime;
                                                pSW = (StreamWriter)UTMWriters[iZone];
                                                pSW.WriteLine(sMessage);
                                            }
                                        

                                            // Recording the vessel here lets its later type 5
                                            // messages reach this zone's file; the list holds each
                                            // MMSI once.
                                            List<string> MMSIList = (List<string>)VoyageList[iZone];
                                            if (!MMSIList.Contains(iMMSI.ToString()))
                                            {
                                                MMSIList.Add(iMMSI.ToString());
                                            }
                                        }
                                    }
                                }

                                break;
                            // Base station reports are written to a zone only the first time that
                            // station's MMSI is seen there with a usable time.
                            case 4:
                                sMsg = pWrapper.ParseMessage(sLine, "");
                                if (sMsg != string.Empty)
                                {
                                    pDoc.LoadXml(sMsg);

                                    pNode = (XmlElement)pDoc.SelectSingleNode("//Message/MMSI");
                                    iMMSI = int.Parse(pNode.InnerText);

                                    pNode = (XmlElement)pDoc.SelectSingleNode("//Message/Longitude");
                                    dLng = double.Parse(pNode.InnerText);

                                    pNode = (XmlElement)pDoc.SelectSingleNode("//Message/Latitude");
                                    dLat = double.Parse(pNode.InnerText);

                                    iZone = m_pAOI.GetUTMZone(dLng, dLat);
                                    if (iZone > 0)
                                    {
                                        List<string> MMSIList = (List<string>)BaseList[iZone];
                                        if (!MMSIList.Contains(iMMSI.ToString()))
                                        {
                                            pNode = (XmlElement)pDoc.SelectSingleNode("//Message/Time");
                                            bool blParse = false;
                                            if (pNode != null)
                                            {
     // TryParseExact leaves blParse false on a bad Time, so the prefix seconds are used instead.
     blParse = DateTime.TryParseExact(pNode.InnerText, "yyyy-MM-dd HH:mm:ss", new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dtTime);

                                            }
                                            if (!blParse && t > 0)
                                            {
                                                dtTime = Datetime1970.AddSeconds(t);
                                                blParse = true;
                                            }
                                            // Without any time the MMSI is not recorded, so a
                                            // later report from the same station can still be
                                            // written.
                                            if (blParse)
                                            {
                                                pSW = (StreamWriter)UTMWriters[iZone];
                                                pSW.WriteLine(sMessage);

                                                MMSIList.Add(iMMSI.ToString());
                                            }
                                        }
                                    }
                                }
                                break;
                            // Static and voyage data carries no position. It goes to every zone
                            // whose VoyageList already holds the vessel, which may be several
                            // zones or none.
                            case 5:
                                sMsg = pWrapper.ParseMessage(sLine, sMessage2);
                                if (sMsg != string.Empty)
                                {
                                    pDoc.LoadXml(sMsg);
                                    pNode = (XmlElement)pDoc.SelectSingleNode("//Message/MMSI");
                                    if (pNode != null)
                                    {
                                        string sMMSI = pNode.InnerText;
                                        foreach (int iZ in VoyageList.Keys)
                                        {
                                            List<string> MMSIList = (List<string>)VoyageList[iZ];
                                            if (MMSIList.Contains(sMMSI))
                                            {
                                                pSW = (StreamWriter)UTMWriters[iZ];
                                                // Written as one line: the first raw line, prefix
                                                // included, followed directly by the second sentence
                                                // without its prefix.
                                                pSW.WriteLine(sMessage + sMessage2);
                                            }
                                        }
                                    }
                                }
                                break;

                            // Copied raw to all zone files, regardless of vessel or position.
                            case m_cStaticDataReportType:
                                foreach (StreamWriter swUTM in UTMWriters.Values)
                                {
                                    swUTM.WriteLine(sMessage);
                                }
                                break;
                            default:
                                break;
                        }
                        }
                        // The percentage rises by at most one point per line, so it can lag the
                        // stream. Position moves in StreamReader buffer steps rather than per
                        // line. With Length 1000 and Position 250 after the first buffered read,
                        // 25 > 1, so it becomes 1 and then climbs one point per later line.
                        if ((pSRAIS.BaseStream.Position * 100.0 / pSRAIS.BaseStream.Length) > (PercentCompleted + 1))
                        {
                            PercentCompleted++;
                            Console.Write(string.Format("Percent complete: {0}%\r", PercentCompleted));
                        }
                    }
                }
                finally
                {
                  if (pSRAIS != null)
                    pSRAIS.Dispose();
                }

                // Logs the end time; the trailing spaces overwrite the rest of the last progress
                // line, which ended with a carriage return.
                Console.WriteLine(DateTime.Now.ToString() + "          ");

            }

                // Reached only when every file finished without an unhandled exception.
                bReturn = true;
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString() + "\r\n");
                Console.WriteLine(sMessage);
                Console.Read();
                bReturn = false;
            }
            finally
            {
                // Writers are closed after an exception too, so buffered output reaches the zone
                // files.
                foreach (StreamWriter sw in UTMWriters.Values)
                {
                    sw.Close();
                }
            }
            return bReturn;
        }

          /// <summary>
          /// Registers one longitude band per listed zone and opens its output writer, returning a
          /// table of zone number to StreamWriter. VoyageList and BaseList each get an empty list
          /// per zone. Zone n covers longitudes -180 + 6(n-1) to -180 + 6n at all latitudes, so
          /// zone 10 gives -126 to -120.
          /// </summary>
          private Hashtable ParseZoneList(string sZones,ref Hashtable VoyageList, ref Hashtable BaseList)
          {
              Hashtable pTable = new Hashtable();
              string[] Zones = sZones.Split(',');
              foreach (string sZone in Zones)
              {
                  // int.Parse throws on non-numeric entries, which ends the run. Numbers outside 1
                  // to 19 add no band, so their file receives only type 24 lines.
                  switch (int.Parse(sZone))
                  {
                      case 1:
                          m_pAOI.AddArea(1, -180, -90, -174, 90);
                          break;
                      case 2:
                          m_pAOI.AddArea(2, -174, -90, -168, 90);
                          break;
                      case 3:
                          m_pAOI.AddArea(3, -168, -90, -162, 90);
                          break;
                      case 4:
                          m_pAOI.AddArea(4, -162, -90, -156, 90);
                          break;
                      case 5:
                          m_pAOI.AddArea(5, -156, -90, -150, 90);
                          break;
                      case 6:
                          m_pAOI.AddArea(6, -150, -90, -144, 90);
                          break;
                      case 7:
                          m_pAOI.AddArea(7, -144, -90, -138, 90);
                          break;
                      case 8:
                          m_pAOI.AddArea(8, -138, -90, -132, 90);
                          break;
                      case 9:
                          m_pAOI.AddArea(9, -132, -90, -126, 90);
                          break;
                      case 10:
                          m_pAOI.AddArea(10, -126, -90, -120, 90);
                          break;
                      case 11:
                          m_pAOI.AddArea(11, -120, -90, -114, 90);
                          break;
                      case 12:
                          m_pAOI.AddArea(12, -114, -90, -108, 90);
                          break;
                      case 13:
                          m_pAOI.AddArea(13, -108, -90, -102, 90);
                          break;
                      case 14:
                          m_pAOI.AddArea(14, -102, -90, -96, 90);
                          break;
                      case 15:
                          m_pAOI.AddArea(15, -96, -90, -90, 90);
                          break;
                      case 16:
                          m_pAOI.AddArea(16, -90, -90, -84, 90);
                          break;
                      case 17:
                          m_pAOI.AddArea(17, -84, -90, -78, 90);
                          break;
                      case 18:
                          m_pAOI.AddArea(18, -78, -90, -72, 90);
                          break;
                      case 19:
                          m_pAOI.AddArea(19, -72, -90, -66, 90);
                          break;
                               
                  }
                  // end switch

                    StreamWriter pSW = new StreamWriter(Path.ChangeExtension(m_sOutputDirectory,null) + "_Zone_" + sZone + ".txt");
                    // A repeated zone number makes Add throw because the key exists. The file name
                    // uses the entry text as written, so " 10" keeps its space even though
                    // int.Parse accepts it.
                    pTable.Add(int.Parse(sZone), pSW);

                  VoyageList.Add(int.Parse(sZone), new List<string>());
                  BaseList.Add(int.Parse(sZone), new List<string>());

              }
              return pTable;
           }

          /// <summary>
          /// Writes one message as a line; the overload below writes each list entry as its own
          /// line, in list order.
          /// </summary>
          private void AddToFile(StreamWriter sw, string sMessage)
        {
            sw.WriteLine(sMessage);
        }

        private void AddToFile(StreamWriter sw, List<string> currentList)
        {
            foreach (string sMessage in currentList)
            {
                sw.WriteLine(sMessage);
            }
        }
        /// <summary>
        /// Builds the bits least significant first by repeated division by 2, then reverses them: 6
        /// gives 0, 1, 1, which reverses to 110. Zero or negative input returns an empty string.
        /// </summary>
        public string ToBinary(int Decimal)
        {
            int BinaryHolder;
            char[] BinaryArray;
            string BinaryResult = "";

            while (Decimal > 0)
            {
                BinaryHolder = Decimal % 2;
                BinaryResult += BinaryHolder;
                Decimal = Decimal / 2;
            }

            BinaryArray = BinaryResult.ToCharArray();
            Array.Reverse(BinaryArray);
            BinaryResult = new string(BinaryArray);

            return BinaryResult;
        }

        /// <summary>
        /// Converts binary string to decimal
        /// Takes a string. This string should comprised of 1's and 0's. Reuturns the whole number
        /// </summary>
        /// <param name="bin">binary text</param>
        /// <returns>decimal value</returns>
        public int ToDecimal(string bin)
        {
            // Convert.ToInt64 accepts up to 64 binary digits; the int cast keeps only the low 32
            // bits, so "110" gives 6 but longer strings wrap.
            long val = Convert.ToInt64(bin, 2);

            int decimalValue = (int)val;

            return decimalValue;
        }
        #endregion
    }

    /// <summary>
    /// Plain value types with public fields; MMSI is the field that Vessel, Dynamic and Voyage
    /// records share.
    /// </summary>
    public struct Vessel
    {
        public int MMSI;                //provided by VDL, required for both Vessel and Dynamic
        public int IMO;
        public string Call_Sign;
        public string Name;
        public int Type;
        public int Length;
        public int Width;
    }
    public struct Dynamic
    {
        public int MMSI;                //required for both Vessel and Dynamic
        public double SOG;
        public double COG;
        public double Heading;
        public double ROT;
        public int Status;
        public double Latitude;
        public double Longitude;
    }
    public struct Voyage
    {
        public int MMSI;
        public string Destination;
        public DateTime Started;
        public DateTime Ended;
        public DateTime ETA;
        public int Draught;
        public int Cargo;
    }
    
}
