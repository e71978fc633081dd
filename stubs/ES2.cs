// Replacement for the save library's type serializers (ES2Type, ES2Writer, ES2Reader): a type
// writes its fields through a binary writer and reads them back in the same order.
using System;
using System.IO;
using UnityEngine;

public abstract class ES2Type
{
    public byte key;
    public readonly Type type;
    protected ES2Type(Type type) { this.type = type; }

    public abstract void Write(object data, ES2Writer writer);
    public abstract object Read(ES2Reader reader);
    public abstract void Read(ES2Reader reader, object c);

    // A component read without a target comes on a new object.
    public T GetOrCreate<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();
}

public class ES2Writer
{
    public readonly BinaryWriter writer;
    public ES2Writer(Stream stream) { writer = new BinaryWriter(stream); }
    public void Write(Vector3 v) { writer.Write(v.x); writer.Write(v.y); writer.Write(v.z); }
    public void Write(Quaternion q) { writer.Write(q.x); writer.Write(q.y); writer.Write(q.z); writer.Write(q.w); }
}

public class ES2Reader
{
    public readonly BinaryReader reader;
    public ES2Reader(Stream stream) { reader = new BinaryReader(stream); }

    public T Read<T>()
    {
        if (typeof(T) == typeof(Vector3)) return (T)(object)new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        if (typeof(T) == typeof(Quaternion)) return (T)(object)new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        throw new NotSupportedException(typeof(T).Name);
    }
}
