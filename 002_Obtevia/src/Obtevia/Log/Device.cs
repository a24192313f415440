/*
 * Holds descriptive strings about a device as public fields with no behavior.
 */
using System;

namespace Obtevia.Log
{
    public class Device
    {
        public string Id;
        public string Locale;
        public string Model;
        public string OemName;
        public string OperatingSystem;
        public string Type;
    }
}
