// Stand-in for LibreHardwareMonitorLib, which no package registry here serves.
// It probes no device: its hardware is what is added to Computer.Attached.
using System;
using System.Collections.Generic;

namespace LibreHardwareMonitor.Hardware
{
    public enum HardwareType { Cpu, Memory, Storage }
    public enum SensorType { Load, Throughput }

    public interface IVisitor
    {
        void VisitComputer(IComputer computer);
        void VisitHardware(IHardware hardware);
        void VisitSensor(ISensor sensor);
        void VisitParameter(IParameter parameter);
    }
    public interface IParameter { }
    public interface IComputer
    {
        void Traverse(IVisitor visitor);
    }
    public interface ISensor
    {
        string Name { get; }
        SensorType SensorType { get; }
        float? Value { get; }
    }
    public interface IHardware
    {
        string Name { get; }
        HardwareType HardwareType { get; }
        IHardware Parent { get; }
        List<IHardware> SubHardware { get; }
        List<ISensor> Sensors { get; }
        void Update();
        void Accept(IVisitor visitor);
    }

    public class Sensor : ISensor
    {
        private readonly Func<float> _read;

        public Sensor(string name, SensorType sensorType, Func<float> read)
        {
            Name = name;
            SensorType = sensorType;
            _read = read;
        }
        public string Name { get; }
        public SensorType SensorType { get; }
        public float? Value { get; private set; }
        internal void Read() { Value = _read(); }
    }

    public class Hardware : IHardware
    {
        public Hardware(string name, HardwareType hardwareType, Hardware parent = null)
        {
            Name = name;
            HardwareType = hardwareType;
            Parent = parent;
            parent?.SubHardware.Add(this);
        }
        public string Name { get; }
        public HardwareType HardwareType { get; }
        public IHardware Parent { get; }
        public List<IHardware> SubHardware { get; } = new List<IHardware>();
        public List<ISensor> Sensors { get; } = new List<ISensor>();
        public void Update()
        {
            foreach (Sensor sensor in Sensors) sensor.Read();
        }
        public void Accept(IVisitor visitor) { visitor.VisitHardware(this); }
    }

    public class Computer : IComputer
    {
        public static List<IHardware> Attached = new List<IHardware>();

        public bool IsCpuEnabled { get; set; }
        public bool IsGpuEnabled { get; set; }
        public bool IsMemoryEnabled { get; set; }
        public bool IsMotherboardEnabled { get; set; }
        public bool IsControllerEnabled { get; set; }
        public bool IsNetworkEnabled { get; set; }
        public bool IsStorageEnabled { get; set; }
        public List<IHardware> Hardware { get; private set; } = new List<IHardware>();
        /// <summary>
        /// Open ignores every Is...Enabled flag and copies all of Computer.Attached as it is at
        /// that moment, unlike the library's Computer, which opens only the hardware groups whose
        /// flags are set.
        /// </summary>
        public void Open() { Hardware = new List<IHardware>(Attached); }
        public void Close() { Hardware = new List<IHardware>(); }
        public void Accept(IVisitor visitor) { visitor.VisitComputer(this); }
        public void Traverse(IVisitor visitor)
        {
            foreach (IHardware hardware in Hardware) hardware.Accept(visitor);
        }
    }
}
