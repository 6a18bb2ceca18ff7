/*
 * Collects sound file settings from the lines of a theme sound section into 43 fixed slots, one
 * per sound event, and fills each slot the input leaves null from the matching entry of
 * Globalvars.SOUND. createArray walks the input lines and hands each index to AddItem by
 * reference. When AddItem recognises a section header, it steps the shared index onto the
 * following value line and stores that value, so the loop resumes after it. Several events are fed
 * from more than one header, and a few headers also fill other events' slots while those slots are
 * still null.
 */
using System;
using System.Collections.Generic;

namespace ThemeDLL
{
    /// <summary>
    /// Unlike SlideShowSorter, this sorter has a fixed size and overrides createArray so that
    /// defaults can be applied after parsing.
    /// </summary>
    class SoundSorter:Sorter
    {
        //constructor feed to base
        public SoundSorter( ref List<string> soundList )
            :base(ref soundList)
        {
            // Forty-three slots, indexes 0 to 42, which is exactly the range AddItem writes to; it
            // must be set before createArray sizes the array.
            ITEMSIZE = 43;
            createArray();
        }

        /// <summary>
        /// Parsing runs before the default pass, so a value found in the input wins over
        /// Globalvars.SOUND for that slot.
        /// </summary>
        protected override void createArray()
        {
            int i = 0;
            // A new array is allocated on each call, so every slot starts null and earlier results
            // are dropped.
            items = new string[ITEMSIZE];
            // i is declared outside the loop and passed by ref. When AddItem consumes a header
            // plus its value line, it leaves i on the value line, and the loop's i++ then moves
            // past it. Example: a header at index 10 and its value at 11; AddItem returns with i =
            // 11, and the next call sees index 12.
            for( ; i < itemArray.Length; i++ )
            {
                // AddItem only ever increases i, by at most one, so the loop still ends.
                AddItem(ref i, ref itemArray);
            }
            // This runs over ITEMSIZE rather than the input length, so every slot is checked; with
            // no input lines at all, all 43 slots come from Globalvars.SOUND.
            for( int j = 0; j < ITEMSIZE; j++ )
            {
                // Only null counts as missing; an empty string stored from the input, for example
                // a blank line after a header, is kept rather than replaced.
                if( items[j] == null )
                {
                    // Slot j takes entry j of Globalvars.SOUND, so that array's order has to line
                    // up with the slot numbers used in AddItem.
                    items[j] = Globalvars.SOUND[j];
                }
            }   
        }

        //how everything will be parsed out in sorter
        protected override void AddItem(ref int arrayCount, ref string[] soundArray)
        {
            // Each call inspects only the line at arrayCount and moves arrayCount forward by at
            // most one.
            string s1 = soundArray[arrayCount];
            // Matching is exact and case-sensitive against the whole line, brackets included, so a
            // header with extra spaces or a different letter case falls to default and is ignored.
            switch (s1)
            {
                // Most events accept both the plain header and its .Current form; both write the
                // same slot, so whichever appears later in the input overwrites the earlier one.
                case @"[AppEvents\Schemes\Apps\.Default\SystemAsterisk\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\SystemAsterisk]":
                    // Precondition for every case: a matched header must be followed by at least
                    // one more line, because the next index is read directly.
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    // Only a line containing "DefaultValue=" is trimmed, to the text after its
                    // first '=', so "DefaultValue=a.wav" yields "a.wav". Any other following line,
                    // even another header, is stored whole and then skipped by the loop, so it is
                    // never matched as a header.
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[0] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\Close\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\Close]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[1] = s1;
                    // Slot numbers follow the order of the cases here, not the order of sections
                    // in the input.
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\CriticalBatteryAlarm\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\CriticalBatteryAlarm]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[2] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\SystemHand\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\SystemHand]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[3] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\.Default\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\.Default]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    // Slot 4 is shared by the .Default and SystemDefault headers. The null check
                    // makes the first of them in the input win, unlike other slots, where the last
                    // one wins.
                    if (items[4] == null)
                    {
                        items[4] = s1;
                    }
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\SystemDefault\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\SystemDefault]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    // This follows the same first-wins rule as the .Default case, so the order of
                    // these two sections in the input decides slot 4.
                    if (items[4] == null)
                    {
                        items[4] = s1;
                    }
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\DeviceConnect\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\DeviceConnect]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[5] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\DeviceDisconnect\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\DeviceDisconnect]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[6] = s1;
                    break;
                // Only the plain header is listed for this event, so a .Current form of it reaches
                // default and is ignored. The same holds for LowBatteryAlarm, FaxBeep,
                // PrintComplete, CCSelect, ShowBand and the other single-label cases below.
                case @"[AppEvents\Schemes\Apps\.Default\DeviceFail]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[7] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\SystemExclamation\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\SystemExclamation]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[8] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\SystemExit\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\SystemExit]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[9] = s1;
                    // SystemExit also serves as a fallback for slot 27. Because WindowsLogoff
                    // writes slot 27 unconditionally, a WindowsLogoff section wins whether it
                    // comes before or after this one.
                    if( items[27] == null )
                    {
                        items[27] = s1;
                    }
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\LowBatteryAlarm]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[10] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\Maximize\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\Maximize]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[11] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\MenuCommand\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\MenuCommand]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[12] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\MenuPopup\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\MenuPopup]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[13] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\Minimize\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\Minimize]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[14] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\FaxBeep]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[15] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\MailBeep\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\MailBeep]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[16] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\Open\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\Open]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[17] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\PrintComplete]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[18] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\AppGPFault\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\AppGPFault]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[19] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\SystemQuestion\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\SystemQuestion]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[20] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\RestoreDown\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\RestoreDown]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[21] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\RestoreUp\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\RestoreUp]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[22] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\CCSelect]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[23] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\ShowBand]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[24] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\SystemNotification]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[25] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\ChangeTheme]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    // This write is unconditional, so it replaces any fallback value SystemStart
                    // put in slot 26.
                    items[26] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\WindowsLogoff]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    // This write is unconditional and replaces any fallback value SystemExit put
                    // in slot 27.
                    items[27] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\WindowsLogon]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    // This write is unconditional as well, so it replaces a SystemStart fallback
                    // in slot 28.
                    items[28] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\WindowsUAC]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[29] = s1;
                    break;
                // Four headers feed slot 30: the .Default and Explorer forms, each plain or
                // .Current; the last of them in the input wins.
                case @"[AppEvents\Schemes\Apps\Explorer\EmptyRecycleBin\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\EmptyRecycleBin\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\EmptyRecycleBin]":
                case @"[AppEvents\Schemes\Apps\Explorer\EmptyRecycleBin]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[30] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\.Default\SystemStart\.Current]":
                case @"[AppEvents\Schemes\Apps\.Default\SystemStart]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[31] = s1;
                    // SystemStart fills slot 31 and, while they are still null, slots 28 and 26.
                    // WindowsLogon and ChangeTheme write those slots unconditionally, so they win
                    // in either order. Example: with ChangeTheme absent and WindowsLogon present,
                    // slot 26 gets the SystemStart value and slot 28 gets the logon value.
                    if( items[28] ==  null )
                    {
                        items[28] = s1;
                    }
                    if( items[26] == null )
                    {
                        items[26] = s1;
                    }
                    break;
                // Explorer sections fill slots 32 to 42, except that slot 37 also takes a .Default
                // ring header and slot 38 takes only a .Default one. Here the plain header is
                // listed before .Current; case-label order has no effect on matching.
                case @"[AppEvents\Schemes\Apps\Explorer\BlockedPopup]":
                case @"[AppEvents\Schemes\Apps\Explorer\BlockedPopup\.Current]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[32] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\Explorer\ActivatingDocument]":
                case @"[AppEvents\Schemes\Apps\Explorer\ActivatingDocument\.Current]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[33] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\Explorer\FaxError]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[34] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\Explorer\FaxSent]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[35] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\Explorer\FeedDiscovered]":
                case @"[AppEvents\Schemes\Apps\Explorer\FeedDiscovered\.Current]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[36] = s1;
                    break;
                // Slot 37 takes either the .Default RingIn .Current header or the Explorer
                // FaxLineRings header; the plain .Default RingIn header is not listed and is
                // ignored.
                case @"[AppEvents\Schemes\Apps\.Default\RingIn\.Current]":
                case @"[AppEvents\Schemes\Apps\Explorer\FaxLineRings]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[37] = s1;
                    break;
                // Only the .Current form is matched for Ringout, with exactly this spelling and
                // case.
                case @"[AppEvents\Schemes\Apps\.Default\Ringout\.Current]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[38] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\Explorer\MoveMenuItem]":
                case @"[AppEvents\Schemes\Apps\Explorer\MoveMenuItem\.Current]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[39] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\Explorer\SearchProviderDiscovered]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[40] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\Explorer\SecurityBand]":
                case @"[AppEvents\Schemes\Apps\Explorer\SecurityBand\.Current]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    items[41] = s1;
                    break;
                case @"[AppEvents\Schemes\Apps\Explorer\Navigating]":
                case @"[AppEvents\Schemes\Apps\Explorer\Navigating\.Current]":
                    arrayCount = arrayCount + 1;
                    s1 = soundArray[arrayCount];
                    if (s1.Contains("DefaultValue="))
                    {
                        s1 = s1.Substring(s1.IndexOf("=") + 1);
                    }
                    // Slot 42 is the last index of the 43-slot array set in the constructor.
                    // Another event would need a larger ITEMSIZE and a matching Globalvars.SOUND
                    // entry, since the default pass reads that array for every null slot.
                    items[42] = s1;
                    break;
                // Every other line, including property lines of unlisted sections and lines before
                // the first header, is skipped without moving arrayCount.
                default:
                    break;
            }
        }
    }
}
