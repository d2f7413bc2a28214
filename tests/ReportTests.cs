/*
 * Checks that the JSON report lists the attached hardware, its sub-hardware and their sensor
 * readings in order, that it shows a sensor's latest value, and that it is empty once the report
 * is closed.
 */
using CtMonitorRelay;
using LibreHardwareMonitor.Hardware;
using System;
using System.Linq;
using System.Text.Json;
using Xunit;

public class ReportTests
{
    /// <summary>
    /// Flattens each array element into parent/name/value text, so a sensor with value 10 under
    /// Core reads Core/Load/10, and a hardware entry with no value ends in a slash.
    /// </summary>
    private static String[] Entries()
    {
        return JsonDocument.Parse(Report.ToJson()).RootElement.EnumerateArray()
            .Select(e => e.GetProperty("parent") + "/" + e.GetProperty("name") + "/" + e.GetProperty("value"))
            .ToArray();
    }

    [Fact]
    public void ReportsAttachedHardwareUntilClosed()
    {
        float load = 10;
        var cpu = new Hardware("CPU", HardwareType.Cpu);
        // The Load sensor's delegate captures the local load, so a later assignment changes what
        // it reads.
        new Hardware("Core", HardwareType.Cpu, cpu).Sensors.Add(new Sensor("Load", SensorType.Load, () => load));
        var disk = new Hardware("Disk", HardwareType.Storage);
        disk.Sensors.Add(new Sensor("Used", SensorType.Load, () => 50));
        disk.Sensors.Add(new Sensor("Read Rate", SensorType.Throughput, () => 7));
        Computer.Attached.AddRange(new[] { cpu, disk });
        string machine = Environment.MachineName;

        Report.openReport();
        // Each top-level device has the machine name as parent and comes before its sub-hardware
        // and sensors; the Read Rate throughput sensor is left out of the expected list.
        Assert.Equal(new[] { machine + "/CPU/", "CPU/Core/", "Core/Load/10", machine + "/Disk/", "Disk/Used/50" }, Entries());
        // Raising load to 20 checks that ToJson gives the sensor's current reading, not the one
        // taken when the report was opened.
        load = 20;
        Assert.Contains("Core/Load/20", Entries());
        Report.closeReport();
        Assert.Empty(Entries());
    }
}
