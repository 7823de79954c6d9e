/*
 * Fills objects field by field from a binary stream using reflection, so the byte layout must
 * follow the order of the public instance fields. ReadStruct walks those fields and hands each one
 * on: primitives go to ReadValue, strings to ReadString, and fixed-length arrays to
 * ReadValueArray. Any other value type recurses back into ReadStruct, as do array elements that
 * are not primitives. Every read advances the shared BinaryReader, so a field skipped with a
 * warning consumes no bytes. Array lengths are not stored in the data but are taken from each
 * field's MarshalAs SizeConst.
 */
using UnityEngine;
using System.Reflection;
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

public class GDataReader
{
    public GDataReader()
    {

    }

    /// <summary>
    /// The value is boxed once into objStruct, and every FieldInfo.SetValue writes into that box.
    /// For a struct, setting fields on structObj directly would change only a temporary copy, which
    /// is why the box is copied back into structObj at the end.
    /// </summary>
    public static void ReadStruct<T>(BinaryReader biReader,ref T structObj)
    {
        object objStruct = structObj;
        Type structType = objStruct.GetType();
        FieldInfo[] fInfAy = structType.GetFields(BindingFlags.Public | BindingFlags.Instance);
        
        foreach (FieldInfo fInf in fInfAy)
        {
            Type fType = fInf.FieldType;
            if (fType.IsArray == true)
            {
                // A field with no MarshalAs attribute gets length 0, which produces an empty array
                // and reads no bytes.
                int arraylenth = get_marshalnum(fInf);
                Type subType = fType.GetElementType();
                if (subType.IsArray == true)
                {
                    //unsupported
                    Debug.LogWarning("array of array unsupported: " + fInf.ToString());
                }
                else if (subType.IsValueType == true)
                {
                    ReadValueArray<object>(biReader, ref objStruct, fInf, subType, arraylenth);
                }
                else if (subType.IsClass == true)
                {
                    //unsupported
                    Debug.LogWarning("invalid field type: " + fInf.ToString());
                }
                else
                {
                    //unsupported
                    Debug.LogWarning("invalid field type: " + fInf.ToString());
                }

                
            }
            else if (fType.IsValueType == true)
            {
                ReadValue<object>(biReader, ref objStruct, fInf);
            }
            else if (fType.IsClass == true)
            {
                //string ?
                if (fType == typeof(string))
                {
                    ReadString<object>(biReader, ref objStruct, fInf);
                }
                else
                {
                    //unsupported
                    Debug.LogWarning("invalid field type: " + fInf.ToString());
                }
                
            }
            else
            {
                //unsupported
                Debug.LogWarning("invalid field type: " + fInf.ToString());
            }
            
        }

        
        structObj = (T)objStruct;
         
    }

    /// <summary>
    /// Reads one primitive of type T; for any type ReadValue does not recognise, it reads nothing
    /// and leaves valueObj as it was.
    /// </summary>
    public static void ReadValue<T>(BinaryReader biReader, ref T valueObj)
    {
        object objValue = null;
        ReadValue(biReader, typeof(T), ref objValue);
        if (objValue != null) 
        {
            valueObj = (T)objValue;
        }
    }

    /// <summary>
    /// Strings are stored as an unsigned 16-bit little-endian byte count followed by that many
    /// UTF-8 bytes, so at most 65535 bytes; a count of 0 yields an empty string with no further
    /// read.
    /// </summary>
    public static void ReadString(BinaryReader biReader, ref string strObj)
    { 
        strObj = string.Empty;
        ushort len = biReader.ReadUInt16();
        if (len == 0)
        {
            return;
        }
        //preprocess
        Encoding charset = Encoding.UTF8;
        strObj = charset.GetString(biReader.ReadBytes(len));
    }

    /// <summary>
    /// Matches the attribute type exactly and returns SizeConst from the first MarshalAs found,
    /// which becomes the element count the caller reads.
    /// </summary>
    private static int get_marshalnum(FieldInfo fInf)
    { 
        object[] objAy = fInf.GetCustomAttributes(false);
        for (int i = 0; i < objAy.Length; i++)
        {
            if (objAy[i].GetType() == typeof(MarshalAsAttribute))
            {
                return ((MarshalAsAttribute)objAy[i]).SizeConst;
            }
        }

        Debug.LogWarning("array field no marshal attribute: " + fInf.ToString());
        return 0;
    }

    /// <summary>
    /// Uses the same length-prefixed UTF-8 layout as the public ReadString, but stores the result
    /// into the given field of the boxed object.
    /// </summary>
    private static void ReadString<T>(BinaryReader biReader,ref T structObj,FieldInfo fInf)
    { 
        ushort len = biReader.ReadUInt16();
        if (len == 0)
        {
            fInf.SetValue(structObj, string.Empty);
            return;
        }
        //preprocess
        Encoding charset = Encoding.UTF8;
        string strValue = charset.GetString(biReader.ReadBytes(len));
        fInf.SetValue(structObj, strValue);
    }

    /// <summary>
    /// Each element is a fresh default instance of subType, boxed so ReadStruct can fill it, and
    /// elements are read back to back: SizeConst 3 of a struct with two int fields reads 24 bytes
    /// as a1,b1,a2,b2,a3,b3.
    /// </summary>
    private static void ReadStructArray<T>(BinaryReader biReader, ref T structObj, FieldInfo fInf, Type subType, int ayLength)
    {
        //preprocess
        Array objArray = Array.CreateInstance(subType, ayLength);
        for (int i = 0; i < objArray.Length; i++)
        { 
            object varObject = Activator.CreateInstance(subType);
            ReadStruct<object>(biReader,ref varObject);
            objArray.SetValue(varObject, i);
        }
        fInf.SetValue(structObj, objArray);
    }

    /// <summary>
    /// Chooses how to read ayLength elements: the listed numeric and bool types one element at a
    /// time, byte in one bulk ReadBytes, char through ReadChars, and every other element type as a
    /// nested struct.
    /// </summary>
    private static void ReadValueArray<T>(BinaryReader biReader, ref T structObj, FieldInfo fInf,Type subType,int ayLength)
    {
        
        
        if (subType == typeof(bool) ||
            subType == typeof(sbyte) ||
            subType == typeof(short) ||
            subType == typeof(ushort) ||
            subType == typeof(int) ||
            subType == typeof(uint)||
            subType == typeof(long)||
            subType == typeof(ulong)||
            subType == typeof(float)||
            subType == typeof(double))
        {
            //preprocess
            Array objArray = Array.CreateInstance(subType, ayLength);
            for (int i = 0; i < objArray.Length; i++)
            {
                object varObject = Activator.CreateInstance(subType);
                if (subType == typeof(bool))
                {
                    varObject = biReader.ReadBoolean();
                }
                else if (subType == typeof(sbyte))
                {
                    varObject = biReader.ReadSByte();
                }
                else if (subType == typeof(short))
                {
                    varObject = biReader.ReadInt16();
                }
                else if (subType == typeof(ushort))
                {
                    varObject = biReader.ReadUInt16();
                }
                else if (subType == typeof(int))
                {
                    varObject = biReader.ReadInt32();
                }
                else if (subType == typeof(uint))
                {
                    varObject = biReader.ReadUInt32();
                }
                else if (subType == typeof(long))
                {
                    varObject = biReader.ReadInt64();
                }
                else if (subType == typeof(ulong))
                {
                    varObject = biReader.ReadUInt64();
                }
                else if (subType == typeof(float))
                {
                    varObject = biReader.ReadSingle();
                }
                else if (subType == typeof(double))
                {
                    varObject = biReader.ReadDouble();
                }
                else
                {
                    Debug.LogWarning("invalid element type : " + subType);
                }

                objArray.SetValue(varObject, i);
            }
            fInf.SetValue(structObj, objArray);
        }
        else if(subType == typeof(byte))
        { 
            // ReadBytes returns fewer than ayLength bytes if the stream ends early, so the array
            // can be shorter than SizeConst.
            fInf.SetValue(structObj, biReader.ReadBytes(ayLength));
        }
        else if (subType == typeof(char))
        {
            // ReadChars counts characters, not bytes, and decodes with the reader's own encoding,
            // so a multi-byte character consumes more than one byte of the stream.
            fInf.SetValue(structObj, biReader.ReadChars(ayLength));
        }
        else
        {
            //read array of struct
            ReadStructArray(biReader, ref structObj, fInf, subType, ayLength);
        }
    }

    /// <summary>
    /// A null from the primitive reader means the field is some other value type, so a default
    /// instance is created and filled recursively; a nested struct holding an int and a float thus
    /// consumes 4 and then 4 bytes in place.
    /// </summary>
    private static void ReadValue<T>(BinaryReader biReader, ref T structObj, FieldInfo fInf)
    {
        object varObject = null;
        ReadValue(biReader, fInf.FieldType, ref varObject);
        if (varObject != null)
        {
            fInf.SetValue(structObj, varObject);
        }
        else
        {
            //preprocess
            varObject = Activator.CreateInstance(fInf.FieldType);
            ReadStruct(biReader,ref varObject);
            fInf.SetValue(structObj, varObject);
        }
    }

    /// <summary>
    /// Each listed primitive reads its fixed little-endian size (bool and byte 1, short 2, int and
    /// float 4, long and double 8 bytes); null is the signal callers use for an unlisted type.
    /// </summary>
    private static void ReadValue(BinaryReader biReader , Type objType,ref object valueObj)
    {
        if (objType == typeof(bool))
        {
            valueObj = biReader.ReadBoolean();
        }
        else if (objType == typeof(sbyte))
        {
            valueObj = biReader.ReadSByte();
        }
        else if (objType == typeof(byte))
        {
            valueObj = biReader.ReadByte();
        }
        else if (objType == typeof(short))
        {
            valueObj = biReader.ReadInt16();
        }
        else if (objType == typeof(ushort))
        {
            valueObj = biReader.ReadUInt16();
        }
        else if (objType == typeof(int))
        {
            valueObj = biReader.ReadInt32();
        }
        else if (objType == typeof(uint))
        {
            valueObj = biReader.ReadUInt32();
        }
        else if (objType == typeof(long))
        {
            valueObj = biReader.ReadInt64();
        }
        else if (objType == typeof(ulong))
        {
            valueObj = biReader.ReadUInt64();
        }
        else if (objType == typeof(float))
        {
            valueObj = biReader.ReadSingle();
        }
        else if (objType == typeof(double))
        {
            valueObj = biReader.ReadDouble();
        }
        else if (objType == typeof(char))
        {
            valueObj = biReader.ReadChar();
        }
        else
        {
            valueObj = null;
             
        }

    }
}
