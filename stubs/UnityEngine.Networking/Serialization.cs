// Stand-in for the engine's old networking (UnityEngine.Networking): the writer and reader of
// message payloads (little-endian; strings as a ushort byte count and UTF-8; packed uints), and
// MessageBase, whose default Serialize/Deserialize write the public fields in declaration order
// as the engine's generated code does. Unity.GeneratedNetworkCode holds the generated array helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;

        public NetworkWriter()
        {
            writer = new BinaryWriter(stream);
        }

        public byte[] ToArray() { return stream.ToArray(); }
        public void Write(byte value) { writer.Write(value); }
        public void Write(bool value) { writer.Write(value); }
        public void Write(short value) { writer.Write(value); }
        public void Write(ushort value) { writer.Write(value); }
        public void Write(int value) { writer.Write(value); }
        public void Write(float value) { writer.Write(value); }

        /// <summary>
        /// Unlike UNET's NetworkWriter, which throws IndexOutOfRangeException once a string reaches
        /// 32768 UTF-8 bytes, this stub checks no length. Above 65535 bytes the ushort cast cuts
        /// the stored count, but every byte is still written, so the reader loses its place in the
        /// payload.
        /// </summary>
        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            writer.Write((ushort)bytes.Length);
            writer.Write(bytes);
        }

        public void Write(Vector3 value)
        {
            Write(value.x);
            Write(value.y);
            Write(value.z);
        }

        public void Write(Quaternion value)
        {
            Write(value.x);
            Write(value.y);
            Write(value.z);
            Write(value.w);
        }

        /// <summary>0-240 in one byte, 241-2287 in two, up to 67823 in three, then 250 and three
        /// bytes, else 251 and four.</summary>
        public void WritePackedUInt32(uint value)
        {
            if (value <= 240)
                Write((byte)value);
            else if (value <= 2287)
            {
                Write((byte)((value - 240) / 256 + 241));
                Write((byte)((value - 240) % 256));
            }
            else if (value <= 67823)
            {
                Write((byte)249);
                Write((byte)((value - 2288) / 256));
                Write((byte)((value - 2288) % 256));
            }
            else if (value <= 16777215)
            {
                Write((byte)250);
                Write((byte)value);
                Write((byte)(value >> 8));
                Write((byte)(value >> 16));
            }
            else
            {
                Write((byte)251);
                writer.Write(value);
            }
        }
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;

        public NetworkReader(byte[] buffer)
        {
            reader = new BinaryReader(new MemoryStream(buffer));
        }

        /// <summary>
        /// Reading past the end of the buffer throws EndOfStreamException from BinaryReader in this
        /// stub. UNET's NetworkReader throws IndexOutOfRangeException instead.
        /// </summary>
        public byte ReadByte() { return reader.ReadByte(); }
        public bool ReadBoolean() { return reader.ReadBoolean(); }
        public ushort ReadUInt16() { return reader.ReadUInt16(); }
        public int ReadInt32() { return reader.ReadInt32(); }
        public float ReadSingle() { return reader.ReadSingle(); }

        /// <summary>
        /// UNET's ReadString throws when the stored count is 32768 or more, or when it runs past
        /// the buffer. This stub checks neither, and BinaryReader.ReadBytes simply returns fewer
        /// bytes at the end of the stream, so a short payload gives a cut-off string.
        /// </summary>
        public string ReadString()
        {
            return Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadUInt16()));
        }

        public Vector3 ReadVector3()
        {
            return new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
        }

        public Quaternion ReadQuaternion()
        {
            return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        }

        public uint ReadPackedUInt32()
        {
            byte a0 = ReadByte();
            if (a0 <= 240)
                return a0;
            if (a0 <= 248)
                return 240 + 256 * (uint)(a0 - 241) + ReadByte();
            if (a0 == 249)
                return 2288 + 256 * (uint)ReadByte() + ReadByte();
            if (a0 == 250)
                return ReadByte() | (uint)ReadByte() << 8 | (uint)ReadByte() << 16;
            // Any first byte from 251 to 255 ends up here and reads four more bytes. UNET reads
            // four bytes only after 251 and throws for any higher byte.
            return reader.ReadUInt32();
        }
    }

    public abstract class MessageBase
    {
        /// <summary>Writes the public fields in declaration order: ints, uints and enums packed,
        /// arrays as a ushort count then their elements, nested classes field by field.</summary>
        public virtual void Serialize(NetworkWriter writer)
        {
            foreach (FieldInfo f in Fields(GetType()))
                WriteValue(writer, f.FieldType, f.GetValue(this));
        }

        public virtual void Deserialize(NetworkReader reader)
        {
            foreach (FieldInfo f in Fields(GetType()))
                f.SetValue(this, ReadValue(reader, f.FieldType));
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
            fields.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            return fields;
        }

        internal static void WriteValue(NetworkWriter writer, Type type, object value)
        {
            if (type == typeof(int) || type.IsEnum)
                writer.WritePackedUInt32((uint)Convert.ToInt32(value));
            else if (type == typeof(uint))
                writer.WritePackedUInt32((uint)value);
            else if (type == typeof(bool))
                writer.Write((bool)value);
            else if (type == typeof(float))
                writer.Write((float)value);
            else if (type == typeof(string))
                writer.Write((string)value);
            else if (type == typeof(Vector3))
                writer.Write((Vector3)value);
            else if (type == typeof(Quaternion))
                writer.Write((Quaternion)value);
            else if (type.IsArray)
            {
                Array array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
                writer.Write((ushort)array.Length);
                foreach (object item in array)
                    WriteValue(writer, type.GetElementType(), item);
            }
            else
                foreach (FieldInfo f in Fields(type))
                    WriteValue(writer, f.FieldType, f.GetValue(value));
        }

        internal static object ReadValue(NetworkReader reader, Type type)
        {
            if (type == typeof(int))
                return (int)reader.ReadPackedUInt32();
            if (type.IsEnum)
                return Enum.ToObject(type, (int)reader.ReadPackedUInt32());
            if (type == typeof(uint))
                return reader.ReadPackedUInt32();
            if (type == typeof(bool))
                return reader.ReadBoolean();
            if (type == typeof(float))
                return reader.ReadSingle();
            if (type == typeof(string))
                return reader.ReadString();
            if (type == typeof(Vector3))
                return reader.ReadVector3();
            if (type == typeof(Quaternion))
                return reader.ReadQuaternion();
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), reader.ReadUInt16());
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(ReadValue(reader, type.GetElementType()), i);
                return array;
            }
            object nested = Activator.CreateInstance(type);
            foreach (FieldInfo f in Fields(type))
                f.SetValue(nested, ReadValue(reader, f.FieldType));
            return nested;
        }
    }
}

namespace Unity
{
    using UnityEngine.Networking;

    /// <summary>The engine's generated array helpers: the default serialisation's array format.</summary>
    public static class GeneratedNetworkCode
    {
        public static void _WriteArrayInt32_None(NetworkWriter writer, int[] value)
        {
            MessageBase.WriteValue(writer, typeof(int[]), value);
        }

        public static int[] _ReadArrayInt32_None(NetworkReader reader)
        {
            return (int[])MessageBase.ReadValue(reader, typeof(int[]));
        }

        public static void _WriteArrayBoolean_None(NetworkWriter writer, bool[] value)
        {
            MessageBase.WriteValue(writer, typeof(bool[]), value);
        }

        public static bool[] _ReadArrayBoolean_None(NetworkReader reader)
        {
            return (bool[])MessageBase.ReadValue(reader, typeof(bool[]));
        }
    }
}
