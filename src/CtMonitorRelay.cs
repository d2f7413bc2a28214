/*
 * Reads hardware and sensor data through LibreHardwareMonitor and turns it into a JSON-style array
 * of flat records. openReport creates and opens one shared Computer with every hardware group
 * enabled. ToJson relies on that instance, so it must run after openReport. It refreshes all
 * readings through UpdateVisitor, then writes one record per hardware item, sub-hardware item and
 * sensor. closeReport closes the shared instance.
 */
using LibreHardwareMonitor.Hardware;
using System;
using System.Text;

namespace CtMonitorRelay
{
    public class Report
    {
        /// <summary>
        /// Shared by all static methods; openReport creates it only while it is null.
        /// </summary>
        private static Computer _computer;

        public static bool openReport()
        {
            if (_computer == null) {
                _computer = new Computer
                {
                    IsCpuEnabled = true,
                    IsGpuEnabled = true,
                    IsMemoryEnabled = true,
                    IsMotherboardEnabled = true,
                    IsControllerEnabled = true,
                    IsNetworkEnabled = true,
                    IsStorageEnabled = true
                };
                _computer.Open();
            }
            return true;
        }
        public static bool closeReport()
        {
            if (_computer != null) {
                _computer.Close();
            }
            return true;
        }
        public static String ToJson()
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            // VisitComputer traverses into VisitHardware, which updates each item and its
            // sub-hardware before any value is read below.
            _computer.Accept(new UpdateVisitor());
            StringBuilder sb = new StringBuilder();
            string machineName = Environment.MachineName;
            sb.AppendLine("[");
            foreach (var hardwareItem in _computer.Hardware)
            {
                sb.Append("{");
                // Top-level records use the machine name as parent, so records link machine to
                // hardware, hardware to sub-hardware, and sub-hardware to sensors by name.
                sb.AppendLine("\"parent\":\"" + machineName + "\",");
                sb.AppendLine("\"type\":\"" + hardwareItem.HardwareType.ToString() + "\",");
                sb.AppendLine("\"name\":\"" + hardwareItem.Name + "\",");
                // Hardware and sub-hardware records carry an empty value; only sensor records hold
                // readings.
                sb.AppendLine("\"value\":\"\"");
                sb.Append("},");
                foreach (var subHardware in hardwareItem.SubHardware)
                {
                    sb.Append("{");
                    sb.AppendLine("\"parent\":\"" + subHardware.Parent.Name + "\",");
                    sb.AppendLine("\"type\":\"" + subHardware.HardwareType.ToString() + "\",");
                    sb.AppendLine("\"name\":\"" + subHardware.Name + "\",");
                    sb.AppendLine("\"value\":\"\"");
                    sb.Append("},");
                    foreach (var sensor in subHardware.Sensors)
                    {
                        sb.Append("{");
                        sb.AppendLine("\"parent\":\"" + subHardware.Name + "\",");
                        sb.AppendLine("\"type\":\"" + sensor.SensorType.ToString() + "\",");
                        sb.AppendLine("\"name\":\"" + sensor.Name + "\",");
                        // Value is a nullable float, so a missing reading becomes an empty string.
                        sb.AppendLine("\"value\":\"" + sensor.Value.ToString() + "\"");
                        sb.Append("},");
                    }
                }
                foreach (var sensor in hardwareItem.Sensors)
                {
                    // This filter applies only to sensors directly on top-level hardware, not to
                    // those under sub-hardware.
                    if (sensor.Name == "Write Rate" || sensor.Name == "Read Rate")
                        continue;
                    sb.Append("{");
                    sb.AppendLine("\"parent\":\"" + hardwareItem.Name + "\",");
                    sb.AppendLine("\"type\":\"" + sensor.SensorType.ToString() + "\",");
                    sb.AppendLine("\"name\":\"" + sensor.Name + "\",");
                    sb.AppendLine("\"value\":\"" + sensor.Value.ToString() + "\"");
                    sb.Append("},");
                }
            }
            // Every record ends in a comma, so the last one is trimmed: "{a},{b}," becomes
            // "{a},{b}". With no hardware, the result is just "[" and "]".
            sb = new StringBuilder(sb.ToString().TrimEnd(new Char[] { ',' }));
            sb.AppendLine("]");
            sw.Stop();
            return sb.ToString();
        }
    }
    public class UpdateVisitor : IVisitor
    {
        public void VisitComputer(IComputer computer)
        {
            computer.Traverse(this);
        }
        public void VisitHardware(IHardware hardware)
        {
            // Update refreshes this item's sensors, and the loop recurses so nested devices are
            // refreshed too.
            hardware.Update();
            foreach (IHardware subHardware in hardware.SubHardware) subHardware.Accept(this);
        }
        /// <summary>
        /// Sensors and parameters need no work here; their values come from the hardware update.
        /// </summary>
        public void VisitSensor(ISensor sensor) { }
        public void VisitParameter(IParameter parameter) { }
    }
}
