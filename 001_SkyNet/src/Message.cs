/*
 * Base class for messages with a binary wire format built on BinaryWriter and BinaryReader.
 * Subclasses override messageId, serialize and deserialize, and call the protected doSerialize and
 * doDeserialize helpers for each field. The helpers choose an encoding by comparing typeof(T) with
 * cached Type objects. Strings are written as a uint32 byte length plus UTF-8 bytes, nested
 * Messages through their own overrides, and primitives through the matching BinaryWriter
 * overloads. Lists and dictionaries are written as a uint32 count followed by their elements. A
 * type matching no branch writes and reads nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Text;

namespace SkyNet {
  public class Message
  {
    /// <summary>
    /// Cached once so each dispatch branch is a plain Type equality test.
    /// </summary>
    static Type s_typeMessage = typeof(Message);

    static Type s_typeUInt8 = typeof(byte);
    static Type s_typeUInt16 = typeof(ushort);
    static Type s_typeUInt32 = typeof(uint);
    static Type s_typeUInt64 = typeof(ulong);
    static Type s_typeInt8 = typeof(sbyte);
    static Type s_typeInt16 = typeof(short);
    static Type s_typeInt32 = typeof(int);
    static Type s_typeInt64 = typeof(long);
    static Type s_typeBool = typeof(bool);
    static Type s_typeString = typeof(string);
    static Type s_typeFloat = typeof(float);
    static Type s_typeDouble = typeof(double);

    public static UInt32 stringHash(String str)
    {
      uint hash = 0;
      foreach (char c in str)
      {
        // Multiplication binds tighter than XOR and wraps modulo 2^32 unchecked. For "ab":
        // 0*1000003^97 = 97, then 97*1000003 = 97000291, and XOR with 98 gives 97000193. An empty
        // string gives 0.
        hash = hash * 1000003 ^ c;
      }
      return hash;
    }

    /// <summary>
    /// Base messages report id 0 and write nothing; subclasses override all three members.
    /// </summary>
    public virtual UInt32 messageId { get { return 0; } }

    public virtual void serialize(BinaryWriter stream)
    {

    }

    public virtual void deserialize(BinaryReader stream)
    {

    }

    protected void doSerialize<T>(BinaryWriter stream, List<T> arg)
    {
      UInt32 length = (UInt32)arg.Count;
      stream.Write(length);
      for (int i = 0; i < length; ++i)
      {
        T item = arg[i];
        doSerialize(stream, item);
      }
    }

    /// <summary>
    /// Appends to an existing, non-null list. The capacity is preset only when the stream can seek
    /// and the count fits in the remaining bytes, so a large count read from the data cannot force
    /// a large allocation up front.
    /// </summary>
    protected void doDeserialize<T>(BinaryReader stream, ref List<T> arg)
    {
      UInt32 length = stream.ReadUInt32();
      long remaining = remainingBytes(stream);
      if (remaining >= 0 && length <= remaining)
      {
        arg.Capacity = (int)length;
      }
      for (int i = 0; i < length; ++i)
      {
        // string has no parameterless constructor, so elements start null. Other types, including
        // Message subclasses, get a fresh instance, so the nested deserialize has an object to
        // fill.
        T item = s_typeString == typeof(T) ? default(T) : Activator.CreateInstance<T>();
        doDeserialize(stream, ref item);
        arg.Add(item);
      }
    }

    private static long remainingBytes(BinaryReader stream)
    {
      Stream s = stream.BaseStream;
      if (s == null || !s.CanSeek)
      {
        // -1 means the length is unknown, and callers skip their bounds check.
        return -1;
      }
      return s.Length - s.Position;
    }

    protected void doDeserialize<T1, T2>(BinaryReader stream, ref Dictionary<T1, T2> arg)
    {
      UInt32 length = stream.ReadUInt32();
      for (int i = 0; i < length; ++i)
      {
        T1 key = s_typeString == typeof(T1) ? default(T1) : Activator.CreateInstance<T1>();
        T2 value = s_typeString == typeof(T2) ? default(T2) : Activator.CreateInstance<T2>();
        doDeserialize<T1>(stream, ref key);
        doDeserialize<T2>(stream, ref value);
        // Add throws if the data holds the same key twice; no capacity is preset here.
        arg.Add(key, value);
      }
    }

    protected void doSerialize<T1, T2>(BinaryWriter stream, Dictionary<T1, T2> arg)
    {
      UInt32 length = (uint)arg.Count;
      stream.Write(length);
      foreach (var p in arg)
      {
        doSerialize(stream, p.Key);
        doSerialize(stream, p.Value);
      }
    }

    protected void doSerialize<T>(BinaryWriter stream, T arg)
    {
      // Order matters: strings first, then any Message subclass by IsAssignableFrom, then exact
      // primitive matches. A string must be non-null, because GetBytes rejects null. For example,
      // "abc" is written as 03 00 00 00 61 62 63.
      if (s_typeString == typeof(T))
      {
        String p = arg as String;
        byte[] buf = Encoding.UTF8.GetBytes(p);
        stream.Write((UInt32)buf.Length);
        if (buf.Length > 0)
        {
          stream.Write(buf);
        }
      }
      else if (s_typeMessage.IsAssignableFrom(typeof(T)))
      {
        Message m = arg as Message;
        m.serialize(stream);
      }
      else if (s_typeUInt8 == typeof(T))
      {
        byte v = (byte)((object)arg);
        stream.Write(v);
      }
      else if (s_typeUInt16 == typeof(T))
      {
        UInt16 v = (UInt16)((object)arg);
        stream.Write(v);
      }
      else if (s_typeUInt32 == typeof(T))
      {
        UInt32 v = (UInt32)((object)arg);
        stream.Write(v);
      }
      else if (s_typeUInt64 == typeof(T))
      {
        UInt64 v = (UInt64)((object)arg);
        stream.Write(v);
      }
      else if (s_typeInt8 == typeof(T))
      {
        sbyte v = (sbyte)((object)arg);
        stream.Write(v);
      }
      else if (s_typeInt16 == typeof(T))
      {
        Int16 v = (Int16)((object)arg);
        stream.Write(v);
      }
      else if (s_typeInt32 == typeof(T))
      {
        Int32 v = (Int32)((object)arg);
        stream.Write(v);
      }
      else if (s_typeInt64 == typeof(T))
      {
        Int64 v = (Int64)((object)arg);
        stream.Write(v);
      }
      else if (s_typeBool == typeof(T))
      {
        bool v = (bool)((object)arg);
        // BinaryWriter writes a bool as one byte, a float as 4 bytes and a double as 8, all
        // little-endian.
        stream.Write(v);
      }
      else if (s_typeFloat == typeof(T))
      {
        float v = (float)((object)arg);
        stream.Write(v);
      }
      else if (s_typeDouble == typeof(T))
      {
        double v = (double)((object)arg);
        stream.Write(v);
      }
    }

    protected void doDeserialize<T>(BinaryReader stream, ref T arg)
    {
      if (s_typeString == typeof(T))
      {
        UInt32 length = stream.ReadUInt32();
        if (length > 0)
        {
          long remaining = remainingBytes(stream);
          // Rejects lengths that cannot fit an array or that exceed the bytes left in a seekable
          // stream, throwing EndOfStreamException before allocating.
          if (length > Int32.MaxValue || (remaining >= 0 && length > remaining))
          {
            throw new EndOfStreamException();
          }
          byte[] buf = new byte[length];
          stream.Read(buf, 0, (Int32)length);
          arg = (T)((object)Encoding.UTF8.GetString(buf));
        }
        else
        {
          // A zero length yields an empty string, not null.
          arg = (T)((object)String.Empty);
        }
      }
      else if (s_typeMessage.IsAssignableFrom(typeof(T)))
      {
        // Relies on arg already holding an instance, as the list and dictionary helpers create;
        // this fills it in place.
        Message m = arg as Message;
        m.deserialize(stream);
      }
      else
      if (s_typeUInt8 == typeof(T))
      {
        byte value = stream.ReadByte();
        arg = (T)((object)value);
      }
      else if (s_typeUInt16 == typeof(T))
      {
        UInt16 value = stream.ReadUInt16();
        arg = (T)((object)value);
      }
      else if (s_typeUInt32 == typeof(T))
      {
        UInt32 value = stream.ReadUInt32();
        arg = (T)((object)value);
      }
      else if (s_typeUInt64 == typeof(T))
      {
        UInt64 value = stream.ReadUInt64();
        arg = (T)((object)value);
      }
      else if (s_typeInt8 == typeof(T))
      {
        sbyte value = stream.ReadSByte();
        arg = (T)((object)value);
      }
      else if (s_typeInt16 == typeof(T))
      {
        Int16 value = stream.ReadInt16();
        arg = (T)((object)value);
      }
      else if (s_typeInt32 == typeof(T))
      {
        Int32 value = stream.ReadInt32();
        arg = (T)((object)value);
      }
      else if (s_typeInt64 == typeof(T))
      {
        Int64 value = stream.ReadInt64();
        arg = (T)((object)value);
      }
      else if (s_typeBool == typeof(T))
      {
        bool value = stream.ReadBoolean();
        arg = (T)((object)value);
      }
      else if (s_typeFloat == typeof(T))
      {
        float value = stream.ReadSingle();
        arg = (T)((object)value);
      }
      else if (s_typeDouble == typeof(T))
      {
        double value = stream.ReadDouble();
        arg = (T)((object)value);
      }
    }
  }
}
