/*
 * Delegate shapes for writing an object, untyped or typed, to a JsonWriter.
 */
using System;


namespace LitJson
{
    internal delegate void ExporterFunc (Object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
