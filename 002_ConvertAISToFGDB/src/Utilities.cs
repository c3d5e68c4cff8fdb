/*
 * Converts a folder of NMEA text files holding AIS radio sentences into ArcGIS file geodatabases,
 * one geodatabase per text file. ImportParser2Geodatabase is the entry point: it makes sure the
 * folder exists, stores the host application whose status bar shows progress, and calls
 * NMEAToFeatureClass. That method creates the workspace, the Vessel, Voyage and BaseStations
 * tables, the Broadcast point feature class and the support tables through the helpers below. It
 * then reads each line, has AISWrapper turn the sentence into XML, and writes position reports as
 * points, base station reports as rows and static voyage reports as voyage and vessel rows. A
 * hashtable of Voyage entries keyed by MMSI is shared by the position and voyage paths, so each
 * point is stamped with the voyage ID its vessel holds when the point is read.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Framework;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.Xml;
using AISWrapper;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ConvertAISToFGDB
{
    /// <summary>
    /// This class contains general purpose utility methods that are not specific to any particular tool
    /// </summary>
    public class Utilities
    {
        // Specify the constants that will be used for the common names using in the output of the tool
        private const string m_cGeodatabaseName = "AISData";
        private const string m_cFeatureClassName = "AISFeatures";
        private const string m_cVesselTableName = "Vessel";
        private const string m_cVoyageTableName = "Voyage";
        private const string m_cVoyageTrack = "VoyageTrack";
        private const string m_cBaseStationName = "BaseStations";
        /// <summary>
        /// Type 5 messages whose MMSI string equals this value take a separate branch that keeps a
        /// list of ETAs per destination and draws a new voyage ID for every unseen destination and
        /// ETA pair, instead of comparing against one stored destination.
        /// </summary>
        private const string TRANSPONDER_TEST_MMSI = "1193046";
        /// <summary>
        /// Host application whose status bar shows the progress bar. Only ImportParser2Geodatabase
        /// assigns it, so NMEAToFeatureClass depends on that call having happened first; while it
        /// is still null, the first status bar access throws and the catch in NMEAToFeatureClass
        /// reports the error.
        /// </summary>
        private static IApplication m_pApplication;
        /// <summary>
        /// When true, every MMSI written to the Broadcast points and to the BaseStations, Voyage
        /// and Vessel rows, and every MMSI used as a lookup key in the type 5 path, is first passed
        /// through MMSI.Scramble, and the result is then parsed as a number. In that mode the
        /// Vessel row gets no IMO, CallSign or Name, because those three are only written in the
        /// unscrambled branch.
        /// </summary>
        public static bool ScrambleMMSINumbers = false;

        /// <summary>
        /// Walks every .txt file directly inside sNMEAFolder; subfolders are not searched. For each
        /// file it builds a new geodatabase and fills it line by line, flushes the cursors at the
        /// end of the file and then creates the relationship class. An exception from any file
        /// stops the whole run, including the files not yet read, and is shown in a message box
        /// rather than thrown to the caller.
        /// </summary>
        public static void NMEAToFeatureClass(string sNMEAFolder)
        {
            try
            {
                // The header before the sentence carries tagged fields. For a header such as
                // \s:r1234,c:1500\ the first pattern captures 1500, the receive time in seconds
                // after the Unix epoch, and the second captures r1234, stopping at the comma
                // because \w matches only letters, digits and underscores.
                Regex reTime = new Regex(@"c:(\d+)");
                Regex reStation = new Regex(@"s:(\w+)");
                // Receive times are added to this epoch as seconds; a position message with no
                // Time element and no c: tag gets the epoch itself as its time, since receiverTime
                // stays 0.
                DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

                // Create the XML Document that will store all the AIS data
                System.Xml.XmlDocument xdAIS = new System.Xml.XmlDocument();
                System.Xml.XmlElement xeElement = null;

                // Create the AIS Wrapper
                AISWrapper.Wrapper wAIS = new AISWrapper.WrapperClass();

                // Declare the Cursor classes
                IFeatureCursor cInsertCursor = null;
                ICursor cVoyageCursor = null;
                ICursor cVesselCursor = null;
                ICursor cBaseStationCursor = null;

                //########################################################################################################
                // Find all the text files in the NMEA directory.  For each file found, read the file to create 
                // the feature class and tables
                //########################################################################################################
                string[] sFiles = Directory.GetFiles(sNMEAFolder, "*.txt");

                //########################################################################################################
                // For each text file found, read the file to create the feature class and tables
                //########################################################################################################
                foreach(string sFile in sFiles)
                {
                    // Step1: Create the geodatabase
                    IWorkspace pFileGDBWorkspace = CreateFileGdbWorkspace(sNMEAFolder, Path.GetFileNameWithoutExtension(sFile) + ".gdb");
                    ITable pVoyageTable = CreateTable(pFileGDBWorkspace, createVoyageFields(pFileGDBWorkspace), m_cVoyageTableName);
                    ITable pVesselTable = CreateTable(pFileGDBWorkspace, createVesselFields(pFileGDBWorkspace), m_cVesselTableName);
                    ITable pBaseStationTable = CreateTable(pFileGDBWorkspace, createBaseStationFields(pFileGDBWorkspace), m_cBaseStationName);

                    // Need to register these tables with the geodatabase to force the geodatabase to add an entry 
                    // to the GDBTableIDs tables.
                    RegisterWithGeodatabase(pVoyageTable, "OID");
                    RegisterWithGeodatabase(pVesselTable, "OID");
                    RegisterWithGeodatabase(pBaseStationTable, "OID");
                    // Broadcast holds one point per position report in WGS 1984 geographic
                    // coordinates; the shape field name passed here must match the name
                    // createShapeField gives the geometry field, which is Shape.
                    IFeatureClass pFeatureClass = CreateStandaloneFeatureClass(pFileGDBWorkspace, "Broadcast", createFeatureFields(pFileGDBWorkspace, CreateGeographicSR()), "Shape");

                    // Create the Support Tables and Relationship Class
                    clsSupportTables pSupportClasses = new clsSupportTables(pFileGDBWorkspace);
                    ITable pUnitsTable = pSupportClasses.AddSupportTables();
                    RegisterWithGeodatabase(pUnitsTable, "OID");

                    // Get the insert cursor in order to insert the features
                    cInsertCursor = pFeatureClass.Insert(true);
                    IFeatureBuffer pFeatureBuffer = pFeatureClass.CreateFeatureBuffer();

                    //####################################################################################################
                    // Declare Local Variables
                    int iCount = 0;
                    int iInserted = 0;
                    int iVoyageID = 1;
                    List<Vessel> VesselList = new List<Vessel>();
                    DateTime startTime = new DateTime(1900,1,1);
                    // htVesselToVoyageID maps an MMSI string to that vessel's current Voyage;
                    // position reports add entries, and type 5 messages only update vessels
                    // already added this way. htVesselToStartTime records the order in which
                    // vessels received their first voyage row, 1 for the first, 2 for the second.
                    Hashtable htVesselToStartTime = new Hashtable();
                    Hashtable htVesselToVoyageID = new Hashtable();
                    //####################################################################################################

                    //####################################################################################################
                    // Get the feature class field index value
                    int idxBase = pFeatureClass.FindField("BaseDateTime");
                    int idxReceiverType = pFeatureClass.FindField("ReceiverType");
                    int idxReceiverID = pFeatureClass.FindField("ReceiverID");
                    int idxMMSI = pFeatureClass.FindField("MMSI");
                    int idxSOG = pFeatureClass.FindField("SOG");
                    int idxCOG = pFeatureClass.FindField("COG");
                    int idxROT = pFeatureClass.FindField("ROT");
                    int idxHeading = pFeatureClass.FindField("Heading");
                    int idxStatus = pFeatureClass.FindField("Status");
                    int idxVoyageID = pFeatureClass.FindField("VoyageID");

                    // Create the StreamReader
                    using (StreamReader reader = new StreamReader(sFile))
                    {
                        #region Loop to read the Stream Reader
                        // get the length of the csv file (so I can get the progress bar to work correctly
                        long iTotalLength = reader.BaseStream.Length;

                        // Initialize the progress bar
                        m_pApplication.StatusBar.ShowProgressBar("Converting " + Path.GetFileNameWithoutExtension(sFile) + " to feature class", 0, 100, 1, true);
                        m_pApplication.StatusBar.ProgressBar.Position = 0;

                        // read the streamreader line by line
                        while (!reader.EndOfStream)
                        {
                            string line = reader.ReadLine();
                            // All four strings are reset for every line so values from the
                            // previous line cannot carry into this one; sLine2 stays empty unless
                            // a two-sentence type 5 message is found on this line.
                            string sLine1 = string.Empty;
                            string sLine2 = string.Empty;
                            string sReceiver = string.Empty;
                            string sHeader = string.Empty;

                            // Grab the lines that will be used to parse the message from the text lines
                            int startidx = line.IndexOf("!AIVDM", 0);
                            int receiverTime = 0;

                            // if there is no prefix in front of the message, use the whole line
                            if (startidx <= 0)
                            {
                                sLine1 = line;
                                sHeader = line;
                            }
                            else
                            {
                                sLine1 = line.Substring(startidx);
                                sHeader = line.Substring(0, startidx);
                            }

                            // Get the supporting fields
                            Match match = reTime.Match(sHeader);
                            // A failed match has only the whole-match group, so a line without
                            // "c:" keeps receiverTime at 0.
                            if (match.Groups.Count > 1)
                            {
                                // The capture holds only digits, so int.Parse fails only when the
                                // number is above 2147483647; the empty catch then leaves
                                // receiverTime at 0, and the line falls back to the Time element
                                // or to the epoch.
                                try
                                {
                                    receiverTime = int.Parse(match.Groups[1].Value);
                                }
                                catch
                                {
                                }
                            }
                            match = reStation.Match(sHeader);
                            // Without an s: tag sReceiver stays empty and the receiver fields can
                            // come only from a ReceiverID element in the message.
                            if (match.Groups.Count > 1)
                            {
                                sReceiver = match.Groups[1].Value;
                            }

                            // get the message type
                            int messageType = wAIS.GetMessageType(sLine1);

                            // if the message type is 5, then process it
                            if (messageType == 5)
                            {
                                string[] split = sLine1.Split(new string[] { "!AIVDM" }, StringSplitOptions.RemoveEmptyEntries);
                                sLine1 = "!AIVDM" + split[0];
                                if (split.Length > 1)
                                {
                                    sLine2 = "!AIVDM" + split[1];
                                }
                            }

                            // Parse the message type
                            switch (messageType)
                            {
                                case 1:
                                case 2:
                                case 3:
                                case 18:
                                case 19:
                                    // All of the Message types follow the same general logic as:
                                    // message types 1,2,3 are ClassABasicPositionReport
                                    // message type 18 is ClassBBasicPositionReport
                                    // message type 19 is ClassBExtendedPositionReport
                                    string sMessage = wAIS.ParseMessage(sLine1, sLine2);
                                    if (sMessage != string.Empty)
                                    {
                                        // LoadXml throws on text that is not well-formed XML,
                                        // which likewise ends the run through the outer catch.
                                        xdAIS.LoadXml(sMessage);

                                        // Create the message structure to contain the OS Vessel Transmitted Data
                                        PositionMessage AISMessage = new PositionMessage();

                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Longitude");
                                        if (xeElement != null)
                                        {
                                            AISMessage.Longitude = double.Parse(xeElement.InnerText);
                                        }
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Latitude");
                                        if (xeElement != null)
                                        {
                                            AISMessage.Latitude = double.Parse(xeElement.InnerText);
                                        }
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/MMSI");
                                        if (xeElement != null)
                                        {
                                            // Scrambled or not, the MMSI must come out as text
                                            // int.Parse accepts, because it is stored in an
                                            // Integer field and, in its int form, used as the
                                            // hashtable key.
                                            if (ScrambleMMSINumbers == true)
                                            {
                                                string scrambledMMSI = MMSI.Scramble(xeElement.InnerText);
                                                AISMessage.MMSI = int.Parse(scrambledMMSI);
                                            }
                                            else
                                            {
                                                AISMessage.MMSI = int.Parse(xeElement.InnerText);
                                            }
                                        }
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/SOG");
                                        if (xeElement != null)
                                        {
                                            AISMessage.SOG = double.Parse(xeElement.InnerText);
                                        }
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/COG");
                                        if (xeElement != null)
                                        {
                                            AISMessage.COG = double.Parse(xeElement.InnerText);
                                        }
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/ROT");
                                        if (xeElement != null)
                                        {
                                            AISMessage.ROT = double.Parse(xeElement.InnerText);
                                        }
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Heading");
                                        if (xeElement != null)
                                        {
                                            AISMessage.Heading = int.Parse(xeElement.InnerText);
                                        }
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Status");
                                        if (xeElement != null)
                                        {
                                            AISMessage.Status = int.Parse(xeElement.InnerText);
                                        }
                                        // The message's own Time, in yyyy-MM-dd HH:mm:ss, takes
                                        // precedence over the header time; without it the c:
                                        // seconds are added to the epoch, so c:90 gives the epoch
                                        // plus one minute and thirty seconds.
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Time");
                                        if (xeElement == null)
                                        {
                                            AISMessage.MessageTime = unixEpoch.AddSeconds(receiverTime);
                                        }
                                        else
                                        {
                                            AISMessage.MessageTime = DateTime.ParseExact(xeElement.InnerText, "yyyy-MM-dd HH:mm:ss",
                                                        new CultureInfo("en-US"));
                                        }
                                        // The first character of the receiver text becomes
                                        // ReceiverType and the rest ReceiverID, so r1234 gives r
                                        // and 1234. A ReceiverID element in the XML takes
                                        // precedence over the header's s: tag.
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/ReceiverID");
                                        if (xeElement != null)
                                        {
                                            AISMessage.ReceiverType = xeElement.InnerText.Substring(0, 1);
                                            AISMessage.ReceiverID = xeElement.InnerText.Substring(1);
                                        }
                                        else if (sReceiver != string.Empty)
                                        {
                                            AISMessage.ReceiverType = sReceiver.Substring(0, 1);
                                            AISMessage.ReceiverID = sReceiver.Substring(1);
                                        }

                                        // create a point class
                                        iCount++;
                                        IPoint pPoint = new PointClass();
                                        pPoint.PutCoords(AISMessage.Longitude, AISMessage.Latitude);
                                        pPoint.SpatialReference = CreateGeographicSR();

                                        // assign the values to the feature values
                                        pFeatureBuffer.Shape = pPoint;
                                        // Need to format the basetime like other AIS Data Sources
                                        pFeatureBuffer.set_Value(idxBase, AISMessage.MessageTime.ToString("yyyy-MM-dd HH:mm"));
                                        pFeatureBuffer.set_Value(idxMMSI, AISMessage.MMSI);
                                        pFeatureBuffer.set_Value(idxSOG, AISMessage.SOG);
                                        pFeatureBuffer.set_Value(idxCOG, AISMessage.COG);
                                        pFeatureBuffer.set_Value(idxROT, AISMessage.ROT);
                                        pFeatureBuffer.set_Value(idxHeading, AISMessage.Heading);
                                        pFeatureBuffer.set_Value(idxStatus, AISMessage.Status);
                                        pFeatureBuffer.set_Value(idxReceiverType, AISMessage.ReceiverType);
                                        pFeatureBuffer.set_Value(idxReceiverID, AISMessage.ReceiverID);

                                        //================================================
                                        // Find the Voyage identification number from the collection
                                        // if the Hash table doesn't have the MMSI, then add it to the hashtable as a new vessel
                                        if (!htVesselToVoyageID.ContainsKey(AISMessage.MMSI.ToString()))
                                        {
                                            htVesselToVoyageID.Add(AISMessage.MMSI.ToString(), new Voyage(iVoyageID++));
                                        }

                                        Voyage VesselVoyage = (Voyage)htVesselToVoyageID[AISMessage.MMSI.ToString()];
                                        pFeatureBuffer.set_Value(idxVoyageID, VesselVoyage.VoyageID);
                                        // ==============================================

                                        cInsertCursor.InsertFeature(pFeatureBuffer);
                                        if (iCount % 1000 == 0)
                                        {
                                            cInsertCursor.Flush();
                                        }
                                    }

                                    break;
                                // Base station reports write one row per report, with no check for
                                // stations already stored, so a station heard repeatedly appears
                                // as many rows.
                                case 4:
                                    // Message Type 4 is Base Station Report
                                    double dLongitude = 0.0, dLatitude = 0.0;
                                    string sRead = wAIS.ParseMessage(sLine1, sLine2);
                                    if (sRead != "")
                                    {
                                        xdAIS.LoadXml(sRead);
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/MMSI");
                                        // Insert(false) opens an unbuffered cursor for each
                                        // report, so the row is written on InsertRow; the cursor
                                        // is kept only so the end-of-file flush can reach it.
                                        cBaseStationCursor = pBaseStationTable.Insert(false);
                                        IRowBuffer pRowBuffer = pBaseStationTable.CreateRowBuffer();
                                        if (ScrambleMMSINumbers == true)
                                        {
                                            string scrambledMMSI = MMSI.Scramble(xeElement.InnerText);
                                            pRowBuffer.set_Value(pRowBuffer.Fields.FindField("MMSI"), int.Parse(scrambledMMSI));
                                        }
                                        else
                                        {
                                            pRowBuffer.set_Value(pRowBuffer.Fields.FindField("MMSI"), int.Parse(xeElement.InnerText));
                                        }
                                        // Coordinates use TryParse, so unreadable text only leaves
                                        // that field unset, but the MMSI, Longitude and Latitude
                                        // elements themselves must exist, since reading InnerText
                                        // from a missing one throws and ends the run.
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Longitude");
                                        if (double.TryParse(xeElement.InnerText, out dLongitude))
                                        {
                                            pRowBuffer.set_Value(pRowBuffer.Fields.FindField("Longitude"), dLongitude);
                                        }
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Latitude");
                                        if (double.TryParse(xeElement.InnerText, out dLatitude))
                                        {
                                            pRowBuffer.set_Value(pRowBuffer.Fields.FindField("Latitude"), dLatitude);
                                        }
                                        cBaseStationCursor.InsertRow(pRowBuffer);
                                    }
                                    break;
                                // A type 5 message can start a new voyage row, close the vessel's
                                // previous voyage row by setting its EndTime, and add a Vessel row
                                // the first time a given vessel entry is seen.
                                case 5:
                                    // Message type 5 is Static and Voyage Related Data
                                    string pMessage = wAIS.ParseMessage(sLine1, sLine2);
                                    if (pMessage != String.Empty)
                                    {
                                        xdAIS.LoadXml(pMessage);

                                        IRowBuffer pRowBuffer = null;
                                        int iNum = 0;

                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/MMSI");
                                        // This string is the key used against htVesselToVoyageID
                                        // and VesselList. It matches the key a position report
                                        // added only when it equals that MMSI's int.ToString form,
                                        // so text with leading zeros or spaces gives a different
                                        // key.
                                        string sMessageMMSI = ScrambleMMSINumbers == true ? MMSI.Scramble(xeElement.InnerText) : xeElement.InnerText;

                                        // Find the datetime associated with this message
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Time");
                                        // With neither a Time element nor a positive c: time,
                                        // startTime keeps its value from the last type 5 message
                                        // in this file, possibly one from another vessel.
                                        if (xeElement != null)
                                        {
                                            startTime = DateTime.ParseExact(xeElement.InnerText, "yyyy-MM-dd HH:mm:ss",
                                                new CultureInfo("en-US"));
                                        }
                                        // If the time doesn't exist in the Type 5 Message, we can get it using the start time
                                        else if (receiverTime > 0)
                                        {
                                            startTime = unixEpoch.AddSeconds(receiverTime);
                                        }

                                        // Get the destination for the ship
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Destination");
                                        // A missing Destination element becomes an empty string,
                                        // which later keeps the message out of the voyage update;
                                        // '@' padding is removed before trimming, so PORT@@@@
                                        // becomes PORT.
                                        string sDestination = xeElement == null ? string.Empty : xeElement.InnerText.Replace("@", "").Trim();

                                        // Get the ETA for the vessel
                                        bool bCheckVoyage = false;
                                        bool parsedDate = false;
                                        DateTime vesselETA = new DateTime();
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/ETA");
                                        // The ETA arrives as one integer. Its 20 bits are read
                                        // from the left as 4 bits of month, 5 of day, 5 of hour
                                        // and 6 of minute. For month 3, day 15, 10:30 the value is
                                        // 3*65536 + 15*2048 + 10*64 + 30 = 227998; ToBinary gives
                                        // 18 digits, padding gives 00110111101010011110, and the
                                        // four pieces decode to 3, 15, 10 and 30.
                                        if (xeElement != null && int.TryParse(xeElement.InnerText, out iNum))
                                        {
                                            // returns the binary representation of the number entered
                                            string binary = ToBinary(iNum);

                                            // Need to pad any numbers that are less than 20 bits.
                                            // An ETA is 20 bits, where the first 6 bits belongs to the Day, 
                                            // the second 5 bits is the hour, the third 6 bits is the minutes,
                                            // and the last 3 bits is unused.
                                            if (binary.Length < 20)
                                                binary = binary.PadLeft(20, '0');

                                            int minutes = Convert.ToInt32(binary.Substring(14, 6), 2);
                                            int hours = Convert.ToInt32(binary.Substring(9, 5), 2);
                                            int days = Convert.ToInt32(binary.Substring(4, 5), 2);
                                            int month = Convert.ToInt32(binary.Substring(0, 4), 2);

                                            // Join the actual ETA together
                                            string eta = string.Concat(startTime.Year.ToString("0000-"),
                                                month.ToString("00-"),
                                                days.ToString("00 "),
                                                hours.ToString("00:"),
                                                minutes.ToString("00:"),
                                                "00");
                                            parsedDate = DateTime.TryParseExact(eta, "yyyy-MM-dd HH:mm:ss",
                                                new CultureInfo("en-US"), DateTimeStyles.None, out vesselETA);
                                        }

                                        // Voyage changes are only considered for a vessel that
                                        // already has a Voyage from an earlier position report in
                                        // this file and whose message names a destination;
                                        // otherwise no voyage row is written, though the Vessel
                                        // row below may still be.
                                        if(sDestination.Trim() != string.Empty && htVesselToVoyageID.ContainsKey(sMessageMMSI))
                                        {
                                            //=========================================================================
                                            // Added March 18, 2014
                                            Voyage VesselVoyage = (Voyage)htVesselToVoyageID[sMessageMMSI];
                                            // For the MMSI in TRANSPONDER_TEST_MMSI, each new
                                            // destination, or new ETA for a known destination,
                                            // draws a voyage ID and writes a row, while a repeated
                                            // pair changes nothing. For every other vessel a
                                            // voyage is written only when the destination differs
                                            // from the stored one and the ETA is either unreadable
                                            // or different from the stored ETA; a changed
                                            // destination with the same parsed ETA is ignored.
                                            if (sMessageMMSI == TRANSPONDER_TEST_MMSI)
                                            {
                                                if (VesselVoyage.DestinationToETA.ContainsKey(sDestination))
                                                {
                                                    if (VesselVoyage.DestinationToETA[sDestination].Contains(vesselETA) == false)
                                                    {
                                                        VesselVoyage.DestinationToETA[sDestination].Add(vesselETA);
                                                        VesselVoyage.VoyageID = iVoyageID++;
                                                        bCheckVoyage = true;
                                                    }
                                                }
                                                else
                                                {
                                                    List<DateTime> ETACollection = new List<DateTime>();
                                                    ETACollection.Add(vesselETA);
                                                    VesselVoyage.DestinationToETA.Add(sDestination, ETACollection);
                                                    VesselVoyage.VoyageID = iVoyageID++;
                                                    bCheckVoyage = true;
                                                }
                                            }
                                            else
                                            {
                                                // Compare the Destination found with the actual destination attached
                                                if ((VesselVoyage.Destination != sDestination))
                                                {
                                                    // if the destination is valid and the ETA is greater/equal to 
                                                    //  the Voyage appended to this MMSI
                                                    if ((vesselETA == DateTime.MinValue) || (VesselVoyage.ETA != vesselETA))
                                                    {
                                                        // UPDATE THE VOYAGE ID IF THE DESTINATION CHANGES
                                                        if (VesselVoyage.Destination != "")
                                                        {
                                                            // A vessel whose stored destination is the empty
                                                            // string keeps the ID its first position report gave
                                                            // it and only has destination and ETA filled in;
                                                            // otherwise it gets the next ID. Example: voyage 4
                                                            // with an empty destination reports PORT A and keeps
                                                            // 4; a later PORT B with another ETA moves it to the
                                                            // next free ID, say 9, and its later points carry 9.
                                                            VesselVoyage.VoyageID = iVoyageID++;
                                                        }
                                                        // Destination and ETA are stored even when no new ID
                                                        // was drawn, so the next type 5 message is compared
                                                        // with this one, and the Voyage is put back under
                                                        // the same MMSI key.
                                                        VesselVoyage.Destination = sDestination;
                                                        VesselVoyage.ETA = vesselETA;
                                                        htVesselToVoyageID[sMessageMMSI] = VesselVoyage;
                                                        bCheckVoyage = true;
                                                    }
                                                }
                                            }
                                            //=========================================================================
                                        }

                                        // Insert only voyages that have a different destination found
                                        //  or different startTime
                                        if (bCheckVoyage)
                                        {
                                            //=====================================================================
                                            // Added March 18, 2014
                                            // Changed the logic to accomodate Voyage relationship to MMSID to have
                                            // a 1:1 relationship
                                            IQueryFilter pQueryFilter = new QueryFilter();
                                            // MMSI is an Integer field in the Voyage table, so the
                                            // filter compares it with a number; MMSI text that
                                            // does not parse gives MMSI = 0. InvariantCulture
                                            // keeps the number in plain digits whatever the
                                            // current culture.
                                            long lQueryMMSI = 0;
                                            long.TryParse(sMessageMMSI, out lQueryMMSI);
                                            pQueryFilter.WhereClause = "MMSI = " + lQueryMMSI.ToString(CultureInfo.InvariantCulture);
                                            // The last matching voyage row, the one the new voyage
                                            // follows, gets its EndTime set to the new voyage's
                                            // start time, before the new row is inserted.
                                            ICursor pCursor = pVoyageTable.Search(pQueryFilter, false);
                                            IRow pRow = pCursor.NextRow();
                                            // The loop keeps the last row the search returns; with
                                            // no earlier voyage row for this MMSI pRow stays null
                                            // and nothing is closed.
                                            for (IRow pNext = pRow; pNext != null; pNext = pCursor.NextRow())
                                                pRow = pNext;
                                            if(pRow != null)
                                            {
                                                pRow.set_Value(pRow.Fields.FindField("EndTime"), startTime);
                                                // Store writes the EndTime change at once, before
                                                // the new row is inserted through a separate cursor.
                                                pRow.Store();
                                            }
                                            //=====================================================================

                                            // Insert a cursor into the table
                                            iInserted++;

                                            // An unbuffered cursor is opened per voyage row, so
                                            // the row is written on InsertRow.
                                            cVoyageCursor = pVoyageTable.Insert(false);
                                            pRowBuffer = pVoyageTable.CreateRowBuffer();

                                            // Find the voyage ID based on the MMSI stored in the collection
                                            if(!htVesselToStartTime.ContainsKey(sMessageMMSI))
                                            {
                                                htVesselToStartTime.Add(sMessageMMSI, htVesselToStartTime.Count + 1);
                                            }

                                            // Read after the update above, so the new row carries
                                            // the voyage ID just assigned, the same ID that later
                                            // points of this vessel will carry.
                                            Voyage VesselVoyage = (Voyage)htVesselToVoyageID[sMessageMMSI];
                                            pRowBuffer.set_Value(pRowBuffer.Fields.FindField("VoyageID"), VesselVoyage.VoyageID);

                                            // MMSI is read again from the XML; if neither the
                                            // scrambled nor the raw text parses as int, the MMSI
                                            // column is left unset.
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/MMSI");
                                            if (ScrambleMMSINumbers == true)
                                            {
                                                string scrambledMMSI = MMSI.Scramble(xeElement.InnerText);
                                                if (int.TryParse(scrambledMMSI, out iNum))
                                                {
                                                    pRowBuffer.set_Value(pRowBuffer.Fields.FindField("MMSI"), iNum);
                                                }
                                            }
                                            else
                                            {
                                                if (int.TryParse(xeElement.InnerText, out iNum))
                                                {
                                                    pRowBuffer.set_Value(pRowBuffer.Fields.FindField("MMSI"), iNum);
                                                }
                                            }
                                            // Destination is read and cleaned the same way as
                                            // before, giving the same text that decided the voyage
                                            // change.
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Destination");
                                            if (xeElement == null)
                                            {
                                                sDestination = string.Empty;
                                            }
                                            else
                                            {
                                                sDestination = xeElement.InnerText.Replace("@", "").Trim();
                                            }

                                            pRowBuffer.set_Value(pRowBuffer.Fields.FindField("Destination"), sDestination);
                                            
                                            // Insert the date only if it's a valid date
                                            if (parsedDate == true)
                                            {
                                                pRowBuffer.set_Value(pRowBuffer.Fields.FindField("ETA"), vesselETA);
                                            }

                                            // Insert the starttime based on whatever was found first
                                            pRowBuffer.set_Value(pRowBuffer.Fields.FindField("StartTime"), startTime);

                                            // Draught and Cargo go through int.TryParse, so text
                                            // with a decimal point, such as 7.5, leaves that
                                            // column unset.
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Draught");
                                            if (xeElement != null && int.TryParse(xeElement.InnerText, out iNum))
                                            {
                                                pRowBuffer.set_Value(pRowBuffer.Fields.FindField("Draught"), iNum);
                                            }
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Cargo");
                                            if (xeElement != null && int.TryParse(xeElement.InnerText, out iNum))
                                            {
                                                pRowBuffer.set_Value(pRowBuffer.Fields.FindField("Cargo"), iNum);
                                            }
                                            cVoyageCursor.InsertRow(pRowBuffer);
                                        }
                                        //=========================================================================

                                        // Need to have a collection of names to track to only have unique structures associated
                                        // with the feature class
                                        xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Name");

                                        // A Vessel pairs the MMSI key with the cleaned name;
                                        // VesselList.Contains compares with Vessel's own equality,
                                        // so whether a second message for the same MMSI with
                                        // another name adds a row depends on that type. The list
                                        // is scanned from the start on every type 5 message.
                                        Vessel msg = new Vessel();
                                        msg.MMSI = sMessageMMSI;
                                        // Name gets the same '@' and space cleanup as Destination,
                                        // and a missing Name element becomes an empty string.
                                        msg.VesselName = xeElement == null ? string.Empty : xeElement.InnerText.Replace("@", "").Trim();

                                        // only have 204 seconds per vessel, so assume that in 720 messages, their vesselname
                                        // shouldn't change.
                                        if (!VesselList.Contains(msg))
                                        {
                                            VesselList.Add(msg);

                                            // Each new vessel gets its own insert cursor; the last
                                            // one is kept for the periodic and final flushes.
                                            cVesselCursor = pVesselTable.Insert(false);
                                            pRowBuffer = pVesselTable.CreateRowBuffer();

                                            // Need to parse all the values
                                            iNum = 0;
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/MMSI");
                                            if (ScrambleMMSINumbers == true)
                                            {
                                                string scrambledMMSI = MMSI.Scramble(xeElement.InnerText);
                                                if (int.TryParse(scrambledMMSI, out iNum))
                                                {
                                                    pRowBuffer.set_Value(pRowBuffer.Fields.FindField("MMSI"), iNum);
                                                }
                                            }
                                            else
                                            {
                                                if (int.TryParse(xeElement.InnerText, out iNum))
                                                {
                                                    pRowBuffer.set_Value(pRowBuffer.Fields.FindField("MMSI"), iNum);
                                                }
                                                xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/IMO");
                                                if (xeElement != null && int.TryParse(xeElement.InnerText, out iNum))
                                                {
                                                    pRowBuffer.set_Value(pRowBuffer.Fields.FindField("IMO"), iNum);
                                                }
                                                xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Call_Sign");
                                                if (xeElement != null)
                                                {
                                                    pRowBuffer.set_Value(pRowBuffer.Fields.FindField("CallSign"), xeElement.InnerText.Replace("@", "").Trim());
                                                }
                                                xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Name");
                                                if (xeElement != null)
                                                {
                                                    pRowBuffer.set_Value(pRowBuffer.Fields.FindField("Name"), xeElement.InnerText.Replace("@", "").Trim());
                                                }
                                            }
                                            // VesselType, Length and Width need whole-number text
                                            // to be written; Dimensions is copied as raw text into
                                            // DimensionComponents.
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Type");
                                            if (xeElement != null && int.TryParse(xeElement.InnerText, out iNum))
                                            {
                                                pRowBuffer.set_Value(pRowBuffer.Fields.FindField("VesselType"), iNum);
                                            }
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Length");
                                            if (xeElement != null && int.TryParse(xeElement.InnerText, out iNum))
                                            {
                                                pRowBuffer.set_Value(pRowBuffer.Fields.FindField("Length"), iNum);
                                            }
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Width");
                                            if (xeElement != null && int.TryParse(xeElement.InnerText, out iNum))
                                            {
                                                pRowBuffer.set_Value(pRowBuffer.Fields.FindField("Width"), iNum);
                                            }
                                            xeElement = (System.Xml.XmlElement)xdAIS.SelectSingleNode("//Message/Dimensions");
                                            if (xeElement != null)
                                            {
                                                pRowBuffer.set_Value(pRowBuffer.Fields.FindField("DimensionComponents"), xeElement.InnerText);
                                            }

                                            cVesselCursor.InsertRow(pRowBuffer);
                                        }
                                        // Paced by the voyage row count rather than the vessel
                                        // count: the flush runs on every type 5 message while no
                                        // voyage row exists yet, since 0 % 1000 is 0, and then
                                        // whenever the voyage count sits on a multiple of 1000.
                                        if (iInserted % 1000 == 0)
                                        {
                                            cVesselCursor.Flush();
                                        }
                                    }
                                    break;
                                default:
                                    // We're not interested in other message types, so just continue with the stream reader
                                    break;
                            }

                            // Update the progress bar by % change
                            double dPercentage = ((double)reader.BaseStream.Position / iTotalLength * 100);
                            if (dPercentage > m_pApplication.StatusBar.ProgressBar.Position + 1)
                                m_pApplication.StatusBar.StepProgressBar();
                        }

                        // flush the last cursors to complete the insert statements
                        if (cInsertCursor != null)
                            cInsertCursor.Flush();
                        if (cVoyageCursor != null)
                            cVoyageCursor.Flush();
                        if (cVesselCursor != null)
                            cVesselCursor.Flush();
                        if (cBaseStationCursor != null)
                            cBaseStationCursor.Flush();
                        #endregion
                    }

                    // need to create the relationship class after everything is done parsing the data
                    pSupportClasses.CreateRelationshipClass(pFileGDBWorkspace);
                }

                // hide the progress bar
                m_pApplication.StatusBar.HideProgressBar();
            }
            catch (System.Exception Ex)
            {
				// Ex.ToString() includes the exception type, message and stack trace.
				MessageBox.Show(Ex.ToString(), "AIS_Menu:Utilities:ReadCSV2FeatureClass");
            }
        }
        /// <summary>
        /// Creates an AoInitialize object and compares the name of the product the session was
        /// initialized with against ArcInfo, exactly and case-sensitively; any other license level
        /// returns false.
        /// </summary>
        private static bool IsArcInfoLicense()
        {
            //check the lisence level
            IAoInitialize aoInitialize = new AoInitializeClass();
            ILicenseInformation licenseInformation = (ILicenseInformation)aoInitialize;
            return (licenseInformation.GetLicenseProductName(aoInitialize.InitializedProduct()) == "ArcInfo");
        }

        /// <summary>
        /// Takes an exclusive schema lock, registers the table as an object class on the given OID
        /// field, and in every case returns the lock to shared in the finally block, even when
        /// registration throws a COMException, which is passed on to the caller. An empty field
        /// name falls back to OBJECTID; the callers here pass OID, the name the field helpers give
        /// the OID field.
        /// </summary>
        private static void RegisterWithGeodatabase(ITable pTable, string oidFieldName)
        {
            //the register as object class method for the arcinfo workstation geodatabases causes them to corrupt (only seems to happen if you are using the CreateTable method on the IFeatureWorkspace).
            //unlike the personal geodatabase if we use the class factory and CoCreateInstance version for table creation (the makepath for FileGDBClass) we dont need to then register the tables 
            //i.e. the use of CreateTable and the RegisterAsObjectClass are mutually exclusive when using the FileGDB and it means that on a registered GDB we can share FeatureClasses with apps that read gdbtableID ie) databases.

            //only needed if we're using an ArcInfo license
            if (!IsArcInfoLicense())
                return;

            IObjectClass pObjectClass = (IObjectClass)pTable;

            if (oidFieldName == "") oidFieldName = "OBJECTID";

            //tables have to be empty to register as object class so check ------------may not be needed.
            ISchemaLock pSchemaLock = (ISchemaLock)pObjectClass;
            try
            {
                pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);

                IClassSchemaEdit pClassSchemaEdit = (IClassSchemaEdit)pObjectClass;
                //not sure what the oidmembers should be '' seems to work
                pClassSchemaEdit.RegisterAsObjectClass(oidFieldName, "");
            }
            catch (COMException err)
            {
                throw err;
            }
            finally
            {
                pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
            }
        }
        /// <summary>
        /// A missing folder is created first, so a new empty folder produces no geodatabase rather
        /// than an error. The application is stored before conversion because NMEAToFeatureClass
        /// drives its status bar. NMEAToFeatureClass catches and reports its own exceptions, so
        /// this handler mainly covers the folder step.
        /// </summary>
        public static void ImportParser2Geodatabase(IApplication pApp, string sInPath)
        {
            try
            {
                // Need to create root folders to accommodate the data if it doesn't exist
                if (!Directory.Exists(sInPath))
                {
                    Directory.CreateDirectory(sInPath);
                }
                m_pApplication = pApp;

                NMEAToFeatureClass(sInPath);
            }
            catch (System.Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\n\n" + Ex.StackTrace, "AIS_Menu:Utilities:ImportParser2Geodatabase");
            }
        }
        
        /// <summary>
        /// Builds the Broadcast schema in the order OID, Shape, then the attributes. The field
        /// checker runs against the workspace, but its validated copy is discarded and the original
        /// collection returned; CreateStandaloneFeatureClass validates again before creating. On
        /// any error a message box is shown and null is returned to the caller.
        /// </summary>
        public static IFields createFeatureFields(IWorkspace GDBWorkspace, ISpatialReference geoSpatRef) 
        {
			try 
			{
                IFields myFields = new FieldsClass();
                IFieldsEdit myFieldsEdit = (IFieldsEdit)myFields; // Explit Cast

                // OID field
                myFieldsEdit.AddField(createField("OID", esriFieldType.esriFieldTypeOID));
                // Shape field
                myFieldsEdit.AddField(createShapeField(geoSpatRef, esriGeometryType.esriGeometryPoint));
                // SOG, COG, Heading and ROT are Single fields, so the doubles from the messages
                // are stored at single precision; VoyageID is Single both here and in the Voyage
                // table.
                myFieldsEdit.AddField(createField("SOG", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("COG", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("Heading", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("ROT", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("BaseDateTime", esriFieldType.esriFieldTypeDate));
                myFieldsEdit.AddField(createField("Status", esriFieldType.esriFieldTypeInteger));
                myFieldsEdit.AddField(createField("VoyageID", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("MMSI", esriFieldType.esriFieldTypeInteger));
                myFieldsEdit.AddField(createField("ReceiverType", esriFieldType.esriFieldTypeString));
                myFieldsEdit.AddField(createField("ReceiverID", esriFieldType.esriFieldTypeString));

                IFieldChecker unSpecificFieldChecker = new FieldCheckerClass();
                IEnumFieldError enumFieldError = null;

                IFields retFields = null;
                unSpecificFieldChecker.ValidateWorkspace = GDBWorkspace;
                unSpecificFieldChecker.Validate(myFields, out enumFieldError, out retFields);
                return myFields;
            }
            catch (System.Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\n\n" + Ex.StackTrace, "AIS_Menu:Utilities:createFields");
                return null;
            }
		}
        /// <summary>
        /// Name and alias are set to the same text; no length, precision or nullability is set, so
        /// those keep the FieldClass defaults. Returns null after a message box if any property set
        /// throws.
        /// </summary>
        public static IField createField(string name, esriFieldType pFieldType)
        {
            try
            {
                // Create a Field Edit Object, set the necessary properties, then add it to the FieldsEdit object
                IField newField = new FieldClass();
                IFieldEdit fEdit = (IFieldEdit)newField; // Explicit Cast

                // Set the properties of the Field
                // Set the name of the field
                fEdit.Name_2 = name;
                fEdit.AliasName_2 = name;
                fEdit.Type_2 = pFieldType;

                return newField;
            }
            catch (System.Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\n\n" + Ex.StackTrace, "AIS_Menu:Utilities:createField");
                return null;
            }
        }
        /// <summary>
        /// Builds the geometry field named Shape; a null spatial reference is replaced by an
        /// unknown coordinate system with a domain from -10000 to 10000 on both axes.
        /// createFeatureFields passes the WGS 1984 reference from CreateGeographicSR.
        /// </summary>
        public static IField createShapeField(ISpatialReference spatRef, esriGeometryType geometryType)
        {
            try
            {
                IField pFldShape = new FieldClass();
                IFieldEdit pFldEditShape = (IFieldEdit)pFldShape;
                pFldEditShape.Name_2 = "Shape";
                pFldEditShape.AliasName_2 = "Shape";
                pFldEditShape.Type_2 = esriFieldType.esriFieldTypeGeometry;

                // Spatial reference is required for a geometry field 
                if (spatRef == null)
                {
                    // Create a default uncontrolled CoordinateSystem
                    spatRef = new UnknownCoordinateSystemClass();
                    spatRef.SetDomain(-10000, 10000, -10000, 10000);
                }

                // Use helper routine to specify geometry definition using the given spatial reference and the geometryType passed in
                pFldEditShape.GeometryDef_2 = createGeoDef(spatRef, geometryType);

                return pFldShape;
            }
            catch (System.Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\n\n" + Ex.StackTrace, "WELVALIX_ThreddsCatalog:clsNC2Arc:CreateNC_Raster");
                return null;
            }
        }
        /// <summary>
        /// Describes the geometry column: its type, its spatial reference, an average of 4 points
        /// per shape and 1 spatial grid level. Returns null after a message box if any setting
        /// throws.
        /// </summary>
        public static IGeometryDef createGeoDef(ISpatialReference pSpatialRef, esriGeometryType geometryType)
        {
            try
            {
                IGeometryDef pGeomDef = new GeometryDefClass();
                IGeometryDefEdit pGeomDefEdit = (IGeometryDefEdit)pGeomDef;
                pGeomDefEdit.GeometryType_2 = geometryType;
                pGeomDefEdit.AvgNumPoints_2 = 4; // 4
                pGeomDefEdit.GridCount_2 = 1; // 1
                pGeomDefEdit.SpatialReference_2 = pSpatialRef;
                return pGeomDef;
            }
            catch (System.Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\n\n" + Ex.StackTrace, "WELVALIX_ThreddsCatalog:clsNC2Arc:CreateNC_Raster");
                return null;
            }
        }
        /// <summary>
        /// Voyage schema: MMSI is Integer, which the numeric where clause in the type 5 path relies
        /// on. StartTime and EndTime bound a voyage, and EndTime is filled only when a later voyage
        /// row for the same MMSI is inserted.
        /// </summary>
        public static IFields createVoyageFields(IWorkspace GDBWorkspace)
        {
            try
            {
                IFields myFields = new FieldsClass();
                IFieldsEdit myFieldsEdit = (IFieldsEdit)myFields; // Explit Cast

                myFieldsEdit.AddField(createField("OID", esriFieldType.esriFieldTypeOID));
                myFieldsEdit.AddField(createField("VoyageID", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("Destination", esriFieldType.esriFieldTypeString));
                myFieldsEdit.AddField(createField("Cargo", esriFieldType.esriFieldTypeInteger));
                myFieldsEdit.AddField(createField("Draught", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("ETA", esriFieldType.esriFieldTypeDate));
                myFieldsEdit.AddField(createField("StartTime", esriFieldType.esriFieldTypeDate));
                myFieldsEdit.AddField(createField("EndTime", esriFieldType.esriFieldTypeDate));
                myFieldsEdit.AddField(createField("MMSI", esriFieldType.esriFieldTypeInteger));

                IFieldChecker unSpecificFieldChecker = new FieldCheckerClass();
                IEnumFieldError enumFieldError = null;

                IFields retFields = null;
                unSpecificFieldChecker.ValidateWorkspace = GDBWorkspace;
                unSpecificFieldChecker.Validate(myFields, out enumFieldError, out retFields);
                return myFields;
            }
            catch (System.Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\n\n" + Ex.StackTrace, "AIS_Menu:Utilities:createVoyageFields");
                return null;
            }
        }
        /// <summary>
        /// Vessel schema; IMO, Length and Width are Single columns while the values written to them
        /// are parsed as int.
        /// </summary>
        public static IFields createVesselFields(IWorkspace GDBWorkspace)
        {
            try
            {
                IFields myFields = new FieldsClass();
                IFieldsEdit myFieldsEdit = (IFieldsEdit)myFields; // Explit Cast

                // OID field
                myFieldsEdit.AddField(createField("OID", esriFieldType.esriFieldTypeOID));
                myFieldsEdit.AddField(createField("MMSI", esriFieldType.esriFieldTypeInteger));
                myFieldsEdit.AddField(createField("IMO", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("CallSign", esriFieldType.esriFieldTypeString));
                myFieldsEdit.AddField(createField("Name", esriFieldType.esriFieldTypeString));
                myFieldsEdit.AddField(createField("VesselType", esriFieldType.esriFieldTypeInteger));
                myFieldsEdit.AddField(createField("Length", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("Width", esriFieldType.esriFieldTypeSingle));
                myFieldsEdit.AddField(createField("DimensionComponents", esriFieldType.esriFieldTypeString));

                IFieldChecker unSpecificFieldChecker = new FieldCheckerClass();
                IEnumFieldError enumFieldError = null;

                IFields retFields = null;
                unSpecificFieldChecker.ValidateWorkspace = GDBWorkspace;
                unSpecificFieldChecker.Validate(myFields, out enumFieldError, out retFields);
                return myFields;
            }
            catch (System.Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\n\n" + Ex.StackTrace, "AIS_Menu:Utilities:createVesselFields");
                return null;
            }
        }
        /// <summary>
        /// BaseStations schema: the station position is kept as plain Longitude and Latitude
        /// doubles, not as geometry.
        /// </summary>
        public static IFields createBaseStationFields(IWorkspace GDBWorkspace)
        {
            try
            {
                IFields myFields = new FieldsClass();
                IFieldsEdit myFieldsEdit = (IFieldsEdit)myFields; // Explit Cast

                // OID field
                myFieldsEdit.AddField(createField("OID", esriFieldType.esriFieldTypeOID));
                myFieldsEdit.AddField(createField("MMSI", esriFieldType.esriFieldTypeInteger));
                myFieldsEdit.AddField(createField("Longitude", esriFieldType.esriFieldTypeDouble));
                myFieldsEdit.AddField(createField("Latitude", esriFieldType.esriFieldTypeDouble));

                IFieldChecker unSpecificFieldChecker = new FieldCheckerClass();
                IEnumFieldError enumFieldError = null;

                IFields retFields = null;
                unSpecificFieldChecker.ValidateWorkspace = GDBWorkspace;
                unSpecificFieldChecker.Validate(myFields, out enumFieldError, out retFields);
                return myFields;
            }
            catch (System.Exception Ex)
            {
                MessageBox.Show(Ex.Message + "\n\n" + Ex.StackTrace, "AIS_Menu:Utilities:createVesselFields");
                return null;
            }
        }

        /// <summary>
	    /// Creates a table in the file geodatabase.  It then returns the ITable reference to the caller.
    	/// </summary>
        /// <param name="workspace">IWorkspace of the file geodatabase.</param>
        /// <param name="pFields">IFields collection that will determine the fields associated with the table.</param>
    	/// <param name="sTablename">Name of the table to be created.</param>
	    /// <returns>ITable</returns>
        public static ITable CreateTable(IWorkspace workspace, IFields pFields, string sTablename)
        {
            // Null CLSID and class extension arguments let the workspace use its defaults for a
            // plain table, and the empty string selects the default configuration keyword; the
            // fields are used as given, without validation here.
            IFeatureWorkspace pFeatWorkspace = (IFeatureWorkspace)workspace;

            ITable pTable = pFeatWorkspace.CreateTable(sTablename, pFields, null, null, "");
            return pTable;
        }

		/// <summary>
		/// Creates a feature class in the file geodatabase.  It then returns the IFeatureClass reference to the caller.
		/// </summary>
		/// <param name="workspace">IWorkspace of the file geodatabase.</param>
		/// <param name="featureClassName">Name of the feature class to be created.</param>
		/// <param name="fieldsCollection">IFields collection that will determine the fields associated with the feature class.</param>
		/// <param name="shapeFieldName">Name of the shape field associated with the feature class.</param>
		/// <returns>IFeatureClass</returns>
		public static IFeatureClass CreateStandaloneFeatureClass(IWorkspace workspace, string featureClassName, IFields fieldsCollection, string shapeFieldName)
        {
            // The FeatureClassDescription supplies the standard feature class CLSID and extension
            // CLSID. Fields are validated against the workspace and the validated copy is used, so
            // names the geodatabase would reject are changed before creation; the shape field name
            // must still match the geometry field after validation.
            IFeatureWorkspace pFeatWorkspace = (IFeatureWorkspace)workspace;

            // assign the class id value if not assigned
            IFeatureClassDescription fDescription = new FeatureClassDescriptionClass();

            IObjectClassDescription ocDescription = (IObjectClassDescription)fDescription;

            // Validate the fields
            IFieldChecker fieldChecker = new FieldCheckerClass();
            IEnumFieldError enumError = null;
            IFields validatedFields = null;

            fieldChecker.ValidateWorkspace = workspace;
            fieldChecker.Validate(fieldsCollection, out enumError, out validatedFields);

            IFeatureClass featureClass = pFeatWorkspace.CreateFeatureClass(featureClassName, validatedFields,
                                                                            ocDescription.InstanceCLSID,
                                                                            ocDescription.ClassExtensionCLSID,
                                                                            esriFeatureType.esriFTSimple,
                                                                            shapeFieldName, "");
            return featureClass;
        }

		/// <summary>
		/// Creates a file geodatabase (named the passed in value) at the given path.
		/// Returns the IWorkspace to the database.
		/// </summary>
		/// <param name="path">Directory path of where the file geodatabase will be created.</param>
		/// <param name="gdbName">Name of the file geodatabase.  FGDB must end with ".gdb".</param>
		/// <returns>IWorkspace</returns>
		public static IWorkspace CreateFileGdbWorkspace(string path, string gdbName)
        {
            //get an object that supports the IWorkspaceFactory interface for creating new file geodatabases.
            System.Type factoryType = typeof(ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass);
            // The factory is made from its class type; no ProgID or registration is needed.
            IWorkspaceFactory workspaceFactory = (IWorkspaceFactory)Activator.CreateInstance(factoryType);

            //Create a new file geodatabase at the given location. The folder must exist.
            IWorkspaceName workspaceName = workspaceFactory.Create(path, gdbName, null, 0);
            IName name = (IName)workspaceName;
            IWorkspace workspace = (IWorkspace)name.Open();

            return workspace;
        }

        /// <summary>
        /// Builds a WGS 1984 geographic coordinate system and sets its false origin to -180, -90
        /// with 1000000 units per degree, so coordinates are held to a millionth of a degree, about
        /// 0.11 m of latitude. If setting the origin fails a message box appears and the reference
        /// is still returned without that setting.
        /// </summary>
        public static ISpatialReference CreateGeographicSR()
        {
            ISpatialReference spatialReference = null;

            ISpatialReferenceFactory spatialReferenceFactory = new SpatialReferenceEnvironmentClass();
            IGeographicCoordinateSystem geographicCoordinateSystem =
                spatialReferenceFactory.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            try
            {
                spatialReference = geographicCoordinateSystem;
                spatialReference.SetFalseOriginAndUnits(-180, -90, 1000000);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            geographicCoordinateSystem = null;
            spatialReferenceFactory = null;

            return spatialReference;
        }
        /// <summary>
        /// Repeated division by 2 collects remainders lowest bit first, then the string is
        /// reversed. For 6 the remainders are 0, 1, 1, giving 011, reversed to 110. Zero or a
        /// negative number skips the loop and returns an empty string, which the ETA code pads to
        /// twenty zeros.
        /// </summary>
        private static string ToBinary(Int64 Decimal)
        {
            // This function returns the binary representation of a decimal number
            Int64 BinaryHolder;
            char[] BinaryArray;
            string BinaryResult = "";

            while (Decimal > 0)
            {
                BinaryHolder = (Decimal % 2);
                // Appending the long remainder converts it to the character 0 or 1.
                BinaryResult += BinaryHolder;
                Decimal /= 2;
            }

            // The algorithm gives us the binary number in reverse order (mirrored)
            // We'll reverse it back to fix it
            BinaryArray = BinaryResult.ToCharArray();
            Array.Reverse(BinaryArray);
            BinaryResult = new string(BinaryArray);

            return BinaryResult;
        }
    }
}
