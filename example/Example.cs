/*
 * Builds a CPU and a memory device, each with one load sensor of fixed value, attaches them, then
 * opens a report, prints its JSON and closes it.
 */
#:project ../src/CtMonitorRelay.csproj
using CtMonitorRelay;
using LibreHardwareMonitor.Hardware;

var cpu = new Hardware("CPU", HardwareType.Cpu);
cpu.Sensors.Add(new Sensor("CPU Total", SensorType.Load, () => 12));
var memory = new Hardware("Memory", HardwareType.Memory);
memory.Sensors.Add(new Sensor("Memory", SensorType.Load, () => 40));
Computer.Attached.AddRange(new[] { cpu, memory });

Report.openReport();
Console.WriteLine(Report.ToJson());
Report.closeReport();
