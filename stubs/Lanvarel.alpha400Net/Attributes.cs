// Stand-in for the host's library Lanvarel.alpha400Net: the attributes by which the host
// finds a service object for the connected device.
using System;

namespace Lanvarel.alpha400Net
{
    /// <summary>Имя и версия прошивки, которую обслуживает класс</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceObjectAttribute : Attribute
    {
        public ServiceObjectAttribute(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; private set; }

        public string Version { get; private set; }
    }

    /// <summary>Идентификатор оборудования, которое обслуживает класс</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HardwareIdAttribute : Attribute
    {
        public HardwareIdAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}

namespace Lanvarel.alpha400Net.Printing
{
    /// <summary>Держит пространство имён, которое называют файлы src/</summary>
    internal class Printer
    {
    }
}

namespace Lanvarel.Reporting
{
    /// <summary>Держит пространство имён, которое называют файлы src/</summary>
    internal class Report
    {
    }
}
