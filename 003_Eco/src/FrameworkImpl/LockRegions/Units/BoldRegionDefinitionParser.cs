/*
 * Holds the lexical constants and character tests for the region expression parser, plus the names
 * of the generated Default, Exist and IC_ regions.
 */
using System;
using Eco.FrameworkImpl.LockRegions;
using Eco.UmlRt;
using Eco.Support;

namespace Eco.FrameworkImpl.LockRegions.Units
{
    public class BoldRegionDefinitionParser
    {
        public const char SPACE = ' ';
        public const char TAB = '\t';
        public const string BOLDDEFAULTREGIONNAME = "Default";
        public const string BOLDDEFAULTEMPTYREGIONNAME = "Exist";
        public const string BOLDINDEPENDENTCASCADECOREREGIONPREFIX = "IC_";

        public static bool CharIsDigit(Char ch)
        {
            return ((ch >= '0') && (ch <= '9'));
        }

        /// <summary>
        /// Only ASCII letters match; accented and other Unicode letters are rejected.
        /// </summary>
        public static bool CharIsAlfaChar(Char ch)
        {
            bool CharIsAlfaChar = ((ch >= 'A') && (ch <= 'Z'))
                      || ((ch >= 'a') && (ch <= 'z'));
            return CharIsAlfaChar;
        }
    }
}
