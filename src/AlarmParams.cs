/*
 * Holds every alarm and display setting of the clock as public fields, and writes them to or reads
 * them from a flat XML file whose root element is ConvenientClock. saveToXML writes each field as
 * one child element in text form. loadFromXML walks the file node by node, remembers which child
 * element is open, and parses the next text into the matching field. The loaded object is then
 * passed through clone, which calls the full constructor, so values from a file get the same
 * clamping as values from code: hours at most 23, minutes at most 59, an alarmMinutes of 1 to 120,
 * a countdown of at least one minute, and a dated alarm in the past moved to the current minute.
 * isAtOrBeforeNow is the static helper that decides that last case.
 */
using System;
using System.Text;
using System.Xml;

namespace ConvenientClock
{
    /// <summary>
    /// Contains all alarm params and can (de)serialize itself from/to an XML.
    /// </summary>
    public class AlarmParams
    {
        // the alarm-message
        public string alarmMessage = "Good morning!";
        // whether to use the egg-timer or the clock alarm
        public bool useEggTimer = false;
        // the alarm-time's hour
        public uint hour = 7;
        // the alarm-time's minutes
        public uint minute = 0;
        // whether to use the aldarm-date
        public bool useAlarmDate = false;
        // the alarm-date's year
        public uint alarmYear = (uint)DateTime.Today.Year;
        // the alarm-date's month
        public uint alarmMonth = (uint)DateTime.Today.Month;
        // the alarm-date's day
        public uint alarmDay = (uint)DateTime.Today.Day;
        // the countdown's hour
        public uint eggHour = 0;
        // the countdown's minute
        public uint eggMinute = 5;
        // whether the alarm is enabled or not
        public bool enableAlarm = false;
        // whether to play the sound-alarm or not
        public bool useSoundAlarm = false;
        // whether to run the program-alarm or not
        public bool useRunProgram = false;
        // whether to beep or not
        public bool useBeep = false;
        // the sound-alarms path
        public string soundPath = string.Empty;
        // the program-alarms path
        public string programPath = string.Empty;
        // the program-alarms arguments
        public string programArgs = string.Empty;
        // whether to wait for the user to hit ENTER and cancel the alarm or not
        public bool infiniteAlarm = false;
        // the alarm-time in minutes
        public uint alarmMinutes = 15;
        // whether to use the 24-hour format or the 12-hour format
        public bool use24HourFormat = true;
        // whether to show popup-tooltips or not
        public bool showTooltips = true;
        // whether to start the program minimized or not
        public bool startMinimized = false;
        // the font
        public string font = "LED S&S";
        // the fonts font size
        public uint fontSize24 = 50;
        // the alarms font size
        public uint fontSizeAlarm24 = 37;
        // the alarms date font size
        public uint fontSizeAlarmDate24 = 31;
        // the fonts AM/PM font size
        public uint fontSizeAMPM = 41;
        // the alarms AM/PM font size
        public uint fontSizeAlarmAMPM = 31;
        // the alarms date AM/PM font size
        public uint fontSizeAlarmDateAMPM = 29;


        /// <summary>
        /// Creates an empty object.
        /// </summary>
        public AlarmParams()
        {
        }

        /// <summary>
        /// Creates an object with given values.
        /// </summary>
        /// <param name="alarmMessage"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        /// <param name="useAlarmDate"></param>
        /// <param name="alarmYear"></param>
        /// <param name="alarmMonth"></param>
        /// <param name="alarmDay"></param>
        /// <param name="useEggTimer"></param>
        /// <param name="eggHour"></param>
        /// <param name="eggMinute"></param>
        /// <param name="enableAlarm"></param>
        /// <param name="useSoundAlarm"></param>
        /// <param name="soundPath"></param>
        /// <param name="useRunProgram"></param>
        /// <param name="programPath"></param>
        /// <param name="useBeep"></param>
        /// <param name="infiniteAlarm"></param>
        /// <param name="alarmMinutes"></param>
        public AlarmParams(string alarmMessage, uint hour, uint minute, bool useAlarmDate,
            uint alarmYear, uint alarmMonth, uint alarmDay, bool useEggTimer,
            uint eggHour, uint eggMinute, bool enableAlarm, bool useSoundAlarm,
            string soundPath, bool useRunProgram, string programPath, 
            string programArgs, bool useBeep, bool infiniteAlarm, uint alarmMinutes,
            bool use24HourFormat, bool showTooltips, bool startMinimized, string font,
            uint fontSize24, uint fontSizeAlarm24, uint fontSizeAlarmDate24,
            uint fontSizeAMPM, uint fontSizeAlarmAMPM, uint fontSizeAlarmDateAMPM)
        {
            // ensure that the values are correct

            if (hour >= 23) { hour = 23; }
            // Hours are clamped to 23 and minutes to 59; the values are unsigned, so no lower
            // bound is needed. For example, hour 25 and minute 75 become 23:59.
            if (minute >= 59) { minute = 59; }

            // alarmMinutes is kept within 1 to 120: 0 becomes 1 and 500 becomes 120.
            if (alarmMinutes > 120) { alarmMinutes = 120; }
            else if (alarmMinutes < 1) { alarmMinutes = 1; }

            if (eggHour >= 23) { eggHour = 23; }
            // The countdown gets the same hour and minute limits. A countdown of 0 hours and 0
            // minutes is raised to one minute. 0 hours and 75 minutes becomes 0:59, because the
            // else branch is skipped once the minute has been clamped.
            if (eggMinute >= 59) { eggMinute = 59; }
            else if (eggMinute == 0 && eggHour == 0) { eggMinute = 1; }

            // A sound alarm with an empty path, or a program alarm with an empty program path, is
            // switched off here rather than kept with nothing to play or start.
            if (useSoundAlarm && soundPath == string.Empty) { useSoundAlarm = false; }
            if (useRunProgram && programPath == string.Empty) { useRunProgram = false; }

            // The date fields are adjusted only for a clock alarm with a date; for an egg-timer or
            // an undated alarm they are stored as given.
            if (!useEggTimer)
            {
                // The date parts are not checked against the calendar. isAtOrBeforeNow compares
                // them as one number, so a month of 13 passes through without an exception.
                if (useAlarmDate)
                {
                    // The alarm's moment is compared with now as a whole. When it is at or before
                    // now, the alarm is moved to the current minute. For example, with now at
                    // 2025-06-10 08:30, an alarm at 2025-06-09 09:00 becomes 2025-06-10 08:30.
                    if (isAtOrBeforeNow(alarmYear, alarmMonth, alarmDay, hour, minute))
                    {
                        // All five parts, including hour and minute, are replaced, so the stored
                        // alarm points at the current minute of today.
                        alarmYear = (uint)DateTime.Now.Year;
                        alarmMonth = (uint)DateTime.Now.Month;
                        alarmDay = (uint)DateTime.Now.Day;
                        hour = (uint)DateTime.Now.Hour;
                        minute = (uint)DateTime.Now.Minute;
                    }
                }
            }

            // set values
            this.alarmMessage = alarmMessage;

            // The locals copied from here on are the clamped and possibly moved values, not
            // necessarily the arguments as passed.
            this.hour = hour;
            this.minute = minute;

            this.useAlarmDate = useAlarmDate;
            this.alarmYear = alarmYear;
            this.alarmMonth = alarmMonth;
            this.alarmDay = alarmDay;

            this.useEggTimer = useEggTimer;
            this.eggHour = eggHour;
            this.eggMinute = eggMinute;

            this.enableAlarm = enableAlarm;

            this.useSoundAlarm = useSoundAlarm;
            this.soundPath = soundPath;

            this.useRunProgram = useRunProgram;
            this.programPath = programPath;
            this.programArgs = programArgs;

            this.useBeep = useBeep;

            this.infiniteAlarm = infiniteAlarm;
            this.alarmMinutes = alarmMinutes;

            this.use24HourFormat = use24HourFormat;
            this.showTooltips = showTooltips;
            this.startMinimized = startMinimized;

            // The font name and font sizes are stored unchecked, so a font size of 0 read from a
            // file reaches the field as is.
            this.font = font;
            this.fontSize24 = fontSize24;
            this.fontSizeAlarm24 = fontSizeAlarm24;
            this.fontSizeAlarmDate24 = fontSizeAlarmDate24;
            this.fontSizeAMPM = fontSizeAMPM;
            this.fontSizeAlarmAMPM = fontSizeAlarmAMPM;
            this.fontSizeAlarmDateAMPM = fontSizeAlarmDateAMPM;
        }

        /// <summary>
        /// Whether the given moment is at or before the current minute. The parts are compared
        /// as one number, so values that form no valid date (from a hand-edited file) never throw.
        /// </summary>
        public static bool isAtOrBeforeNow(uint year, uint month, uint day, uint hour, uint minute)
        {
            // DateTime.Now is read once, so every part of the current moment comes from the same
            // instant.
            DateTime now = DateTime.Now;
            // Each part is shifted two decimal places to the left of the next, giving a number
            // that reads as YYYYMMDDhhmm; 2025-06-10 08:30 becomes 202506100830. The cast to ulong
            // before the first multiplication keeps this twelve-digit result from overflowing
            // uint.
            ulong moment = ((((ulong)year * 100 + month) * 100 + day) * 100 + hour) * 100 + minute;
            ulong current = ((((ulong)now.Year * 100 + (ulong)now.Month) * 100 + (ulong)now.Day) * 100
                + (ulong)now.Hour) * 100 + (ulong)now.Minute;
            // Equal numbers count as at or before now. With now at 08:30, an alarm at 08:30 today
            // gives equal numbers and returns true.
            return moment <= current;
        }

        /// <summary>
        /// Creates a new clone of this object.
        /// </summary>
        /// <returns></returns>
        public AlarmParams clone()
        {
            // The copy goes through the validating constructor rather than copying fields one by
            // one, so a clone is clamped like a new object. A field hour set to 30 comes back as
            // 23, and a dated alarm whose moment has passed comes back set to the current minute.
            return new AlarmParams(alarmMessage, hour, minute, useAlarmDate,
                alarmYear, alarmMonth, alarmDay, useEggTimer, eggHour, eggMinute,
                enableAlarm, useSoundAlarm, soundPath, useRunProgram, programPath,
                programArgs, useBeep, infiniteAlarm, alarmMinutes, use24HourFormat,
                showTooltips, startMinimized, font, fontSize24, fontSizeAlarm24,
                fontSizeAlarmDate24, fontSizeAMPM, fontSizeAlarmAMPM, fontSizeAlarmDateAMPM);
        }

        /// <summary>
        /// Serializes itself to an XML-file.
        /// </summary>
        /// <param name="XMLpath"></param>
        public void saveToXML(string XMLpath)
        {
            // Delegates to the static overload with this object; any exception from writing
            // reaches the caller.
            saveToXML(this, XMLpath);
        }

        /// <summary>
        /// Deserializes from an XML-file a new AlarmParams-object and returns it.
        /// </summary>
        /// <param name="XMLpath"></param>
        /// <returns></returns>
        public static AlarmParams loadFromXML(string XMLPath)
        {
            // Declared outside the try, so finally can close the reader even when opening or
            // reading fails.
            XmlTextReader textReader = null;
            // Starts from the default-constructed values. Any element that is absent from the
            // file, or not reached before an error, leaves its default in place.
            AlarmParams alarmParams = new AlarmParams();
            // True only between the start and end tags of the ConvenientClock root; field names
            // seen outside it are ignored.
            bool alarmParamsStart = false;
            // Names the field that the next text node belongs to; NONE means such text is
            // discarded.
            CurrentElement currentElement = CurrentElement.NONE;
            try
            {
                // The file is opened by path. A missing, unreadable or malformed file raises an
                // exception that ends in the empty catch, so the method returns defaults instead
                // of failing.
                textReader = new XmlTextReader(XMLPath);
                // With XmlResolver set to null, the reader does not resolve external resources
                // such as a referenced DTD.
                textReader.XmlResolver = null;
                // Whitespace-only text is not returned as nodes, so the line breaks and tabs that
                // saveToXML puts between elements never reach the Text case.
                textReader.WhitespaceHandling = WhitespaceHandling.None;
                // Each Read moves to the next node: start tags pick the target field, text fills
                // it, and end tags clear the target.
                while (textReader.Read())
                {
                    switch (textReader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (textReader.Name)
                            {
                                // The root tag opens the section in which field names are
                                // recognised.
                                case "ConvenientClock":
                                    alarmParamsStart = true;
                                    break;
                                // Each field case sets the target only while inside the root; the
                                // value itself is parsed when the following Text node arrives. A
                                // start tag with an unlisted name leaves the target unchanged.
                                case "alarmMessage":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.alarmMessage;
                                    break;
                                case "hour":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.hour;
                                    break;
                                case "minute":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.minute;
                                    break;
                                case "useAlarmDate":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.useAlarmDate;
                                    break;
                                case "alarmYear":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.alarmYear;
                                    break;
                                case "alarmMonth":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.alarmMonth;
                                    break;
                                case "alarmDay":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.alarmDay;
                                    break;
                                case "useEggTimer":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.useEggTimer;
                                    break;
                                case "eggHour":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.eggHour;
                                    break;
                                case "eggMinute":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.eggMinute;
                                    break;
                                case "enableAlarm":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.enableAlarm;
                                    break;
                                case "useSoundAlarm":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.useSoundAlarm;
                                    break;
                                case "soundPath":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.soundPath;
                                    break;
                                case "useRunProgram":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.useRunProgram;
                                    break;
                                case "programPath":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.programPath;
                                    break;
                                case "programArgs":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.programArgs;
                                    break;
                                case "useBeep":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.useBeep;
                                    break;
                                case "infiniteAlarm":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.infiniteAlarm;
                                    break;
                                case "alarmMinutes":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.alarmMinutes;
                                    break;
                                case "use24HourFormat":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.use24HourFormat;
                                    break;
                                case "showTooltips":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.showTooltips;
                                    break;
                                case "startMinimized":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.startMinimized;
                                    break;
                                case "font":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.font;
                                    break;
                                case "fontSize24":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.fontSize24;
                                    break;
                                case "fontSizeAlarm24":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.fontSizeAlarm24;
                                    break;
                                case "fontSizeAlarmDate24":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.fontSizeAlarmDate24;
                                    break;
                                case "fontSizeAMPM":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.fontSizeAMPM;
                                    break;
                                case "fontSizeAlarmAMPM":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.fontSizeAlarmAMPM;
                                    break;
                                case "fontSizeAlarmDateAMPM":
                                    if (alarmParamsStart)
                                        currentElement = CurrentElement.fontSizeAlarmDateAMPM;
                                    break;
                            }
                            // Without this break the Element case would fall into the Text
                            // handling, which C# does not allow.
                            break;
                        // A text node is assigned to whichever field the last recognised start tag
                        // named. After an end tag the target is NONE, and the default branch drops
                        // the text.
                        case XmlNodeType.Text:
                            switch (currentElement)
                            {
                                // String fields take the text as is, with XML escapes already
                                // expanded by the reader. So "LED S&amp;S" in the file becomes LED
                                // S&S.
                                case CurrentElement.alarmMessage:
                                    alarmParams.alarmMessage = textReader.Value;
                                    break;
                                case CurrentElement.hour:
                                    // Numbers go through uint.Parse, which throws on text such as
                                    // -1 or any non-numeric value. That exception ends the whole
                                    // read, and the fields that follow keep their defaults.
                                    // Out-of-range numbers such as 99 are accepted here and
                                    // clamped later by clone.
                                    alarmParams.hour = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.minute:
                                    alarmParams.minute = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.useAlarmDate:
                                    // Boolean.Parse accepts True and False in any letter case,
                                    // which matches the text that bool.ToString writes in
                                    // saveToXML; any other text throws and ends the read.
                                    alarmParams.useAlarmDate = Boolean.Parse(textReader.Value);
                                    break;
                                case CurrentElement.alarmYear:
                                    alarmParams.alarmYear = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.alarmMonth:
                                    alarmParams.alarmMonth = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.alarmDay:
                                    alarmParams.alarmDay = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.useEggTimer:
                                    alarmParams.useEggTimer = Boolean.Parse(textReader.Value);
                                    break;
                                case CurrentElement.eggHour:
                                    alarmParams.eggHour = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.eggMinute:
                                    alarmParams.eggMinute = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.enableAlarm:
                                    alarmParams.enableAlarm = Boolean.Parse(textReader.Value);
                                    break;
                                case CurrentElement.useSoundAlarm:
                                    alarmParams.useSoundAlarm = Boolean.Parse(textReader.Value);
                                    break;
                                case CurrentElement.soundPath:
                                    alarmParams.soundPath = textReader.Value;
                                    break;
                                case CurrentElement.useRunProgram:
                                    alarmParams.useRunProgram = Boolean.Parse(textReader.Value);
                                    break;
                                case CurrentElement.programPath:
                                    alarmParams.programPath = textReader.Value;
                                    break;
                                case CurrentElement.programArgs:
                                    alarmParams.programArgs = textReader.Value;
                                    break;
                                case CurrentElement.useBeep:
                                    alarmParams.useBeep = Boolean.Parse(textReader.Value);
                                    break;
                                case CurrentElement.infiniteAlarm:
                                    alarmParams.infiniteAlarm = Boolean.Parse(textReader.Value);
                                    break;
                                case CurrentElement.alarmMinutes:
                                    alarmParams.alarmMinutes = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.use24HourFormat:
                                    alarmParams.use24HourFormat = bool.Parse(textReader.Value);
                                    break;
                                case CurrentElement.showTooltips:
                                    alarmParams.showTooltips = bool.Parse(textReader.Value);
                                    break;
                                case CurrentElement.startMinimized:
                                    alarmParams.startMinimized = bool.Parse(textReader.Value);
                                    break;
                                case CurrentElement.font:
                                    alarmParams.font = textReader.Value;
                                    break;
                                case CurrentElement.fontSize24:
                                    alarmParams.fontSize24 = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.fontSizeAlarm24:
                                    alarmParams.fontSizeAlarm24 = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.fontSizeAlarmDate24:
                                    alarmParams.fontSizeAlarmDate24 = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.fontSizeAMPM:
                                    alarmParams.fontSizeAMPM = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.fontSizeAlarmAMPM:
                                    alarmParams.fontSizeAlarmAMPM = uint.Parse(textReader.Value);
                                    break;
                                case CurrentElement.fontSizeAlarmDateAMPM:
                                    alarmParams.fontSizeAlarmDateAMPM = uint.Parse(textReader.Value);
                                    break;
                                // Reached when currentElement is NONE, which is the case for text
                                // outside any recognised field.
                                default:
                                    break;
                            }
                            break;
                        // End tags decide whether the root section ends or only the current field
                        // target is cleared.
                        case XmlNodeType.EndElement:
                            switch (textReader.Name)
                            {
                                // Once the root closes, field names that appear later are no
                                // longer recognised.
                                case "ConvenientClock":
                                    alarmParamsStart = false;
                                    break;
                                default:
                                    // Any other closing tag, recognised or not, clears the target,
                                    // so stray text after a field cannot overwrite that field.
                                    currentElement = CurrentElement.NONE;
                                    break;
                            }
                            break;
                        // Other node kinds, such as comments, processing instructions or an XML
                        // declaration, are skipped.
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The reader is closed on every path, including after a swallowed parse error, so
                // the file is not left open.
                if (textReader != null)
                {
                    textReader.Close();
                }
            }
            // Returning a clone instead of the parsed object runs the loaded values through the
            // constructor's checks. An hour of 99 becomes 23, an alarmMinutes of 0 becomes 1, and
            // a sound alarm flag without a path is switched off.
            return alarmParams.clone();
        }

        /// <summary>
        /// Serializes a given AlarmParams-object to a given XML-file-path.
        /// </summary>
        /// <param name="alarmParams"></param>
        /// <param name="XMLpath"></param>
        public static void saveToXML(AlarmParams alarmParams, string XMLpath)
        {
            // Unlike loading, writing has no catch: any error reaches the caller, and finally
            // still closes the writer.
            XmlTextWriter textWriter=null;
            try
            {
                // The writer creates or overwrites the file at XMLpath and encodes it as UTF-8. No
                // XML declaration is written, so the document begins with the root tag.
                textWriter = new XmlTextWriter(XMLpath, Encoding.UTF8);
                // Every field is written as a child of the ConvenientClock root, which is the only
                // section that loadFromXML reads.
                textWriter.WriteStartElement("ConvenientClock");
                
                // The line break and tab before each element only lay the file out for reading by
                // eye; loadFromXML skips them as whitespace.
                textWriter.WriteString("\r\n\t");
                // WriteElementString escapes characters such as & and < in the message, paths and
                // arguments, so such text comes back unchanged through loadFromXML.
                textWriter.WriteElementString("alarmMessage", alarmParams.alarmMessage);

                textWriter.WriteString("\r\n\t");
                // Numbers are written with ToString as plain decimal digits, which uint.Parse
                // reads back.
                textWriter.WriteElementString("hour", alarmParams.hour.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("minute", alarmParams.minute.ToString());

                textWriter.WriteString("\r\n\t");
                // Booleans are written with bool.ToString, giving True or False, the form that
                // Boolean.Parse reads back.
                textWriter.WriteElementString("useAlarmDate", alarmParams.useAlarmDate.ToString());
                
                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("alarmYear", alarmParams.alarmYear.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("alarmMonth", alarmParams.alarmMonth.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("alarmDay", alarmParams.alarmDay.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("useEggTimer", alarmParams.useEggTimer.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("eggHour", alarmParams.eggHour.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("eggMinute", alarmParams.eggMinute.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("enableAlarm", alarmParams.enableAlarm.ToString());
                
                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("useSoundAlarm", alarmParams.useSoundAlarm.ToString());
                
                textWriter.WriteString("\r\n\t");
                // An empty path produces an element with no text, so on reading no Text node
                // arrives and soundPath keeps its default empty string.
                textWriter.WriteElementString("soundPath", alarmParams.soundPath);

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("useRunProgram", alarmParams.useRunProgram.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("programPath", alarmParams.programPath);

                textWriter.WriteString("\r\n\t");
                // Program arguments are written as one string; on reading they are restored as the
                // same single string.
                textWriter.WriteElementString("programArgs", alarmParams.programArgs);

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("useBeep", alarmParams.useBeep.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("infiniteAlarm", alarmParams.infiniteAlarm.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("alarmMinutes", alarmParams.alarmMinutes.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("use24HourFormat", alarmParams.use24HourFormat.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("showTooltips", alarmParams.showTooltips.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("startMinimized", alarmParams.startMinimized.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("font", alarmParams.font);

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("fontSize24", alarmParams.fontSize24.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("fontSizeAlarm24", alarmParams.fontSizeAlarm24.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("fontSizeAlarmDate24", alarmParams.fontSizeAlarmDate24.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("fontSizeAMPM", alarmParams.fontSizeAMPM.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("fontSizeAlarmAMPM", alarmParams.fontSizeAlarmAMPM.ToString());

                textWriter.WriteString("\r\n\t");
                textWriter.WriteElementString("fontSizeAlarmDateAMPM", alarmParams.fontSizeAlarmDateAMPM.ToString());

                // A final line break puts the closing root tag on its own line.
                textWriter.WriteString("\r\n");
                // Closes the root element; the Close call in finally then flushes the output to
                // the file.
                textWriter.WriteEndElement();
            }
            finally
            {
                // Runs on both success and failure, so the file handle is released even when a
                // write throws.
                if (textWriter != null)
                {
                    textWriter.Close();
                }
            }
        }

        /// <summary>
        /// Tracks, while loadFromXML reads, which field the next text node belongs to. It has one
        /// member for each element that saveToXML writes, plus NONE.
        /// </summary>
        private enum CurrentElement
        {
            /// <summary>
            /// The resting state: it is set at the start and after each closing tag, and while it
            /// holds, text nodes are ignored.
            /// </summary>
            NONE,
            alarmMessage,
            hour,
            minute,
            useAlarmDate,
            alarmYear,
            alarmMonth,
            alarmDay,
            useEggTimer,
            eggHour,
            eggMinute,
            enableAlarm,
            useSoundAlarm,
            soundPath,
            useRunProgram,
            programPath,
            programArgs,
            useBeep,
            infiniteAlarm,
            alarmMinutes,
            use24HourFormat,
            showTooltips,
            startMinimized,
            font,
            fontSize24,
            fontSizeAlarm24,
            fontSizeAlarmDate24,
            fontSizeAMPM,
            fontSizeAlarmAMPM,
            fontSizeAlarmDateAMPM
        }
    }
}
