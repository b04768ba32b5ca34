// Stand-in for the records, commands and models of the maker's data library VCLib, which can't be
// had. The types keep the hashed names under which the project's files use them; the members are
// only those that the files call, and the calls through which a host makes and copies a record.
namespace __na958f3cba9bd86a1e31bf5e3
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>A record: its data name and key value, read from the object descriptor it is made from.</summary>
    [Serializable]
    public class f061bb15840b4eeab5f0cca94424415c : ISerializable
    {
        public string DataName;
        public object Key;
        // Only the data name and the key are serialized (GetObjectData); the descriptor and the
        // apartment belong to the running host.
        public __nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 Descriptor;
        public __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c Apartment;

        public f061bb15840b4eeab5f0cca94424415c() {}

        public f061bb15840b4eeab5f0cca94424415c(string DataName) { this.DataName = DataName; }

        public f061bb15840b4eeab5f0cca94424415c(__nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 od, __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c apartment, object pkValue)
            : this(od.DataName)
        {
            Descriptor = od;
            Apartment = apartment;
            Key = pkValue;
        }

        protected f061bb15840b4eeab5f0cca94424415c(SerializationInfo info, StreamingContext context)
        {
            DataName = info.GetString("DataName");
            Key = info.GetValue("Key", typeof(object));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("DataName", DataName);
            info.AddValue("Key", Key);
        }
    }
}

namespace f0b99f29b31b45a0b80f4bd2b360d37d
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class __naa1762d83cfe88928100f086 : __na958f3cba9bd86a1e31bf5e3.f061bb15840b4eeab5f0cca94424415c
    {
        protected __naa1762d83cfe88928100f086() {}
        protected __naa1762d83cfe88928100f086(string DataName) : base(DataName) {}
        protected __naa1762d83cfe88928100f086(__nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 od, __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c apartment, object pkValue) : base(od, apartment, pkValue) {}
        protected __naa1762d83cfe88928100f086(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}

namespace __n56d89abb4d1f1d01627603ac
{
    using System;
    using System.Runtime.Serialization;
    using __na958f3cba9bd86a1e31bf5e3;

    /// <summary>A record that makes records of its own type and offers commands for them.</summary>
    [Serializable]
    public class __nfec7806dd1285673f4dcb7b1 : f0b99f29b31b45a0b80f4bd2b360d37d.__naa1762d83cfe88928100f086
    {
        public __nfec7806dd1285673f4dcb7b1() {}
        protected __nfec7806dd1285673f4dcb7b1(string DataName) : base(DataName) {}
        protected __nfec7806dd1285673f4dcb7b1(__nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 od, __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c apartment, object pkValue) : base(od, apartment, pkValue) {}
        protected __nfec7806dd1285673f4dcb7b1(SerializationInfo info, StreamingContext context) : base(info, context) {}

        /// <summary>Makes the record of an object with the given key.</summary>
        public f061bb15840b4eeab5f0cca94424415c MakeRecord(__nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 od, __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c apartment, object pkValue)
        {
            return CreateInstance(od, apartment, pkValue);
        }

        public f061bb15840b4eeab5f0cca94424415c Copy()
        {
            return CreateCopy();
        }

        protected virtual f061bb15840b4eeab5f0cca94424415c CreateInstance(__nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 od, __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c apartment, object pkValue)
        {
            return new __nfec7806dd1285673f4dcb7b1(od, apartment, pkValue);
        }

        protected virtual f061bb15840b4eeab5f0cca94424415c CreateCopy()
        {
            return new __nfec7806dd1285673f4dcb7b1(DataName);
        }

        /// <summary>Adds the commands that act on the target record; the base adds none.</summary>
        public virtual void AddCommands(b20f4e5d375747b9acb9c290e70498fb.__n98a0415e9bf074057835bfa8 commands, f061bb15840b4eeab5f0cca94424415c target, string mode, f6fd243b49394dd8b7d3f8ef8e61a147.ce80787a4ca44d17a19f60d297a215bc options)
        {
        }
    }
}

namespace __nb22cb92a81eebf0798832c86
{
    /// <summary>An object descriptor: names the data that its records hold.</summary>
    public class a9ffa55cbfee40969e1aa9b2fb0e93a6
    {
        public string DataName;
    }
}

namespace __n03e1d9dac2266e3add769ef0
{
    /// <summary>The apartment that a record lives in.</summary>
    public class __n6483437813e894fda3bd398c
    {
    }
}

namespace f6fd243b49394dd8b7d3f8ef8e61a147
{
    /// <summary>Options of a command request.</summary>
    public class ce80787a4ca44d17a19f60d297a215bc
    {
    }
}

namespace __n43db78b29bab1834c62cb829
{
    /// <summary>A command: its caption, its name, two flags and its icon.</summary>
    public class __n2b48b95f7140b75954dfd4d1
    {
        public string Caption;
        public string Name;
        public bool FirstFlag;
        public bool SecondFlag;
        public System.Drawing.Icon Icon;

        public __n2b48b95f7140b75954dfd4d1(string caption, string name)
        {
            Caption = caption;
            Name = name;
        }
    }
}

namespace b20f4e5d375747b9acb9c290e70498fb
{
    public class __n98a0415e9bf074057835bfa8 : System.Collections.Generic.List<__n43db78b29bab1834c62cb829.__n2b48b95f7140b75954dfd4d1>
    {
    }
}

namespace __n3dfccd570d1a291ddc831e27
{
    public class __nec504b34522760e604b05f78 : VCLib.Model
    {
    }
}

namespace VCLib.Entities
{
    using System.Reflection;
    using __n43db78b29bab1834c62cb829;

    public static class k
    {
        public static class bj
        {
            /// <summary>The record's data name.</summary>
            public static string b5f79d4aafa14863b7684bc20594ef68(__na958f3cba9bd86a1e31bf5e3.f061bb15840b4eeab5f0cca94424415c record)
            {
                return record.DataName;
            }
        }

        public static class br
        {
            public static void f0ec161e46ed4600b1e4a286fd511c0e(__n2b48b95f7140b75954dfd4d1 command, bool value)
            {
                command.FirstFlag = value;
            }
        }

        public static class a4c5a507a38241b5ace3065e2a0ef230
        {
            public static void rw(__n2b48b95f7140b75954dfd4d1 command, bool value)
            {
                command.SecondFlag = value;
            }
        }

        public static class e81d8c9f05fa47ab86a6a93b2d03ed4f
        {
            /// <summary>Gives the command the icon embedded under resourceName in the named assembly and adds it to the list.</summary>
            public static void cbe8955e24374ab6bd837064153ecb1f(b20f4e5d375747b9acb9c290e70498fb.__n98a0415e9bf074057835bfa8 commands, __n2b48b95f7140b75954dfd4d1 command, string assemblyName, string resourceName)
            {
                using (System.IO.Stream stream = Assembly.Load(assemblyName).GetManifestResourceStream(resourceName))
                    command.Icon = new System.Drawing.Icon(stream);
                commands.Add(command);
            }
        }
    }
}
