// Stand-in: a small replacement of the FullSerializer base types that src/FullSerializer's converters use (own code, not the library's).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FullSerializer;

public struct fsResult
{
    private string _messages;

    public static fsResult Success => new fsResult();
    public static fsResult Fail(string message) => new fsResult { Failed = true, _messages = message };
    public bool Failed { get; private set; }
    public bool Succeeded => !Failed;
    public string FormattedMessages => _messages ?? "";

    public static fsResult operator +(fsResult a, fsResult b)
    {
        var messages = a._messages == null || b._messages == null ? a._messages ?? b._messages : a._messages + "\n" + b._messages;
        return new fsResult { Failed = a.Failed || b.Failed, _messages = messages };
    }
}

public sealed class fsData
{
    private readonly object _value;

    private fsData(object value)
    {
        _value = value;
    }

    public fsData(bool value) : this((object)value) { }
    public fsData(double value) : this((object)value) { }
    public fsData(string value) : this((object)value) { }
    public fsData(List<fsData> value) : this((object)value) { }
    public fsData(Dictionary<string, fsData> value) : this((object)value) { }

    public static fsData Null => new fsData((object)null);

    public bool IsNull => _value == null;
    public bool IsBool => _value is bool;
    public bool IsDouble => _value is double;
    public bool IsString => _value is string;
    public bool IsList => _value is List<fsData>;
    public bool IsDictionary => _value is Dictionary<string, fsData>;

    public bool AsBool => (bool)_value;
    public double AsDouble => (double)_value;
    public string AsString => (string)_value;
    public List<fsData> AsList => (List<fsData>)_value;
    public Dictionary<string, fsData> AsDictionary => (Dictionary<string, fsData>)_value;
}

public abstract class fsDirectConverter<TModel>
{
    private const BindingFlags Fields = BindingFlags.Public | BindingFlags.Instance;

    public fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
    {
        var dict = new Dictionary<string, fsData>();
        var result = DoSerialize((TModel)instance, dict);
        serialized = new fsData(dict);
        return result;
    }

    public fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
    {
        if (!data.IsDictionary)
        {
            return fsResult.Fail("Expected a dictionary");
        }
        var model = (TModel)instance;
        var result = DoDeserialize(data.AsDictionary, ref model);
        instance = model;
        return result;
    }

    public abstract object CreateInstance(fsData data, Type storageType);

    protected abstract fsResult DoSerialize(TModel model, Dictionary<string, fsData> serialized);

    protected abstract fsResult DoDeserialize(Dictionary<string, fsData> data, ref TModel model);

    /// <summary>
    /// overrideConverterType is ignored here, and every member goes through the reflection below,
    /// whereas FullSerializer uses that argument to pick the converter for the member.
    /// </summary>
    protected fsResult SerializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, T value)
    {
        data[name] = ToData(value);
        return fsResult.Success;
    }

    protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, out T value)
    {
        value = default(T);
        if (!data.TryGetValue(name, out var item))
        {
            return fsResult.Fail("Missing member " + name);
        }
        value = (T)FromData(item, typeof(T));
        return fsResult.Success;
    }

    private static fsData ToData(object value)
    {
        if (value == null) return fsData.Null;
        if (value is bool b) return new fsData(b);
        if (value is string || value is Enum) return new fsData(value.ToString());
        // Integer values become doubles here, whereas FullSerializer stores integers as separate
        // Int64 data.
        if (value.GetType().IsPrimitive) return new fsData(Convert.ToDouble(value));
        if (value is Array array)
        {
            var list = new List<fsData>();
            foreach (var item in array) list.Add(ToData(item));
            return new fsData(list);
        }
        var dict = new Dictionary<string, fsData>();
        foreach (var field in value.GetType().GetFields(Fields)) dict[field.Name] = ToData(field.GetValue(value));
        return new fsData(dict);
    }

    private static object FromData(fsData data, Type type)
    {
        if (data.IsNull) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsEnum) return Enum.Parse(type, data.AsString);
        if (data.IsBool) return data.AsBool;
        if (data.IsString) return data.AsString;
        if (data.IsDouble) return Convert.ChangeType(data.AsDouble, type);
        if (type.IsArray)
        {
            var array = Array.CreateInstance(type.GetElementType(), data.AsList.Count);
            for (int i = 0; i < array.Length; i++) array.SetValue(FromData(data.AsList[i], type.GetElementType()), i);
            return array;
        }
        var instance = Activator.CreateInstance(type);
        foreach (var field in type.GetFields(Fields))
        {
            if (data.AsDictionary.TryGetValue(field.Name, out var item)) field.SetValue(instance, FromData(item, field.FieldType));
        }
        return instance;
    }
}
