// Stand-in for the host's library Lanvarel.alpha400Net: the base of every options view, the
// SOAP file helper and the base binder that the views restore their files with.
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;

namespace Lanvarel.alpha400Net
{
    /// <summary>Опции ККМ, как их показывает редактор свойств</summary>
    public abstract class Options : INotifyPropertyChanged
    {
        /// <summary>Уровень доступа к разделу опций</summary>
        public enum AccessLevel
        {
            Manufacturer,
            Service,
            Enter1,
            Enter2,
            SUPERVISOR,
            TECH_SUPPORT,
            SERVICE,
            STATION_ENABLED
        }

        [AttributeUsage(AttributeTargets.Property)]
        public class AccessLevelAttribute : Attribute
        {
            public AccessLevelAttribute(AccessLevel level)
            {
                Level = level;
            }

            public AccessLevel Level { get; private set; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Сериализуемое хранилище опций</summary>
        public abstract object GetStorage();

        public abstract USER[] Users { get; set; }

        public abstract CTO_USER CtoUser { get; set; }

        public abstract void Save(string file_path);

        public virtual void Restore(string file_path, string password) {}

        protected void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>Связыватель типов при чтении файла опций: тип по имени, как оно записано</summary>
    public class OptionsBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            return Type.GetType(typeName + ", " + assemblyName);
        }
    }

    public static class XmlUtil
    {
        public static void ToSoap(object obj, string file_path)
        {
            using (FileStream stream = File.Create(file_path))
            {
                new SoapFormatter().Serialize(stream, obj);
            }
        }

        public static object SoapToFromFile(string file_path, SerializationBinder binder)
        {
            using (FileStream stream = File.OpenRead(file_path))
            {
                return new SoapFormatter { Binder = binder }.Deserialize(stream);
            }
        }
    }
}
