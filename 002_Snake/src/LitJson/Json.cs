/*
 * Declares LitJson callback shapes. Exporters write an object to a JsonWriter and importers map
 * one input to a value, each in an internal object-typed form and a public generic form. Also
 * declares Condition states and per-member reflection metadata.
 */
using System;
using System.Reflection;

namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory();
    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);


    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    struct PropertyMetadata
    {
        public System.Type Type;
        public MemberInfo Info;
        public bool IsField;
    }
}
