/*
 * Converts objects of a described class to and from a compact byte layout, and parses the
 * supported scalar types from strings. ToByteArray walks the ClassInfo item list in order and
 * joins each property's bytes; FromByteArray walks the same list and reads the same widths back.
 * Both sides must therefore use a ClassInfo with the same item order, type names and sizes. Types
 * are matched by their simple Type.Name, not by Type identity. SupportedTypes records each type's
 * byte width, with 0 marking string and byte[] values that carry a two-byte length prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DorviRix
{
    using System.Xml.Schema;
    using System.Xml.Serialization;


    public class Binarizer
    {
        /// <summary>
        /// Byte width of each serializable type, keyed by simple name. A width of 0 means the value
        /// has variable length and is written after a two-byte length prefix instead of at a fixed
        /// width.
        /// </summary>
        public static BinarizableType[] SupportedTypes = {
            new BinarizableType(typeof(ulong).Name, 8)
            ,new BinarizableType(typeof(uint).Name, 4)
            ,new BinarizableType(typeof(ushort).Name, 2)
            ,new BinarizableType(typeof(long).Name, 8)
            ,new BinarizableType(typeof(int).Name, 4)
            ,new BinarizableType(typeof(short).Name, 2)
            ,new BinarizableType(typeof(double).Name, 8)
            ,new BinarizableType(typeof(string).Name, 0)
            ,new BinarizableType(typeof(byte[]).Name, 0)
        };

        public class BinarizableType
        {
            public string Name { get; set; }
            public int Size { get; set; }
            public Type Type { get; set; }
            public BinarizableType(string name, int size)
            {
                Name = name;
                Size = size;
                Type = Type.GetType(name);
            }
        }


        /// <summary>
        /// Parses the string into the matching numeric type by simple type name using Convert, so
        /// malformed text throws from Convert. A string type returns the input unchanged, and any
        /// other type, including byte[], gives null.
        /// </summary>
        public static object FromString(Type t, string val)
        {
            if (t.Name == typeof(string).Name)
            {
                return val;
            }

            if (t.Name == typeof(int).Name)
            {
                return Convert.ToInt32(val);
            }

            if (t.Name == typeof(short).Name)
            {
                return Convert.ToInt16(val);
            }

            if (t.Name == typeof(ushort).Name)
            {
                return Convert.ToUInt16(val);
            }

            if (t.Name == typeof(uint).Name)
            {
                return Convert.ToUInt32(val);
            }

            if (t.Name == typeof(ulong).Name)
            {
                return Convert.ToUInt64(val);
            }

            if (t.Name == typeof(long).Name)
            {
                return Convert.ToInt64(val);
            }

            if (t.Name == typeof(double).Name)
            {
                return Convert.ToDouble(val);
            }

            return null;
        }



        /// <summary>
        /// Searches SupportedTypes by simple name. On a match, size gets the fixed width (0 for
        /// string and byte[]) and the result is true; otherwise size stays 0 and the result is
        /// false. Any type whose Name equals one in the table matches, whatever its namespace.
        /// </summary>
        public static bool IsSupportedType(Type t, out int size)
        {
            size = 0;

            foreach (var item in SupportedTypes)
            {
                if (item.Name == t.Name)
                {
                    size = item.Size;
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Returns null for a null object or a value-type instance, and also when any item has a
        /// type name not handled below, so a partial buffer is never returned. Numbers are written
        /// with BitConverter in the machine's byte order, which FromByteArray reads back the same
        /// way. Example: an int 5 followed by the string "ab" gives 4 bytes, then a two-byte length
        /// of 2, then the two UTF-8 bytes, 8 bytes in all.
        /// </summary>
        public static byte[] ToByteArray(object o, ClassInfo ci)
        {
            if (o == null || !o.GetType().IsClass)
            {
                return null;
            }

            byte[] RetVal = null;

            // Pieces are collected first so the total size is known before the single result array
            // is allocated.
            var bytesList = new List<byte[]>();
            var retValSize = 0;

            // Add Length infront
            Func<byte[], byte[]> LengthWrap = (baOrig) =>
            {
                // A null array and an empty array both give a bare zero prefix, so the reader
                // cannot tell them apart.
                int origLen = baOrig == null ? 0 : baOrig.Length;

                byte[] ret = new byte[origLen + 2];
                // The prefix is a ushort, so data over 65535 bytes throws an OverflowException
                // rather than storing a truncated length.
                BitConverter.GetBytes(checked((ushort)origLen)).CopyTo(ret, 0);

                if (origLen > 0)
                {
                    baOrig.CopyTo(ret, 2);
                }

                return ret;
            };

            // Each item adds its bytes in ClassInfo order. An item with no PropertyInfo still
            // writes zero or an empty prefix, so its slot stays in the layout and later offsets
            // stay in step with FromByteArray.
            foreach (var item in ci.ItemList)
            {
                byte[] ba = null;

                if (item.TypeName == typeof(string).Name)
                {
                    string str = item.PropertyInfo == null ? null : (string)item.PropertyInfo.GetValue(o);
                    // The prefix counts UTF-8 bytes, not characters, so "é" is stored with length
                    // 2.
                    ba = LengthWrap(str == null ? null : Encoding.UTF8.GetBytes(str));
                }
                else if (item.TypeName == typeof(int).Name)
                {
                    ba = BitConverter.GetBytes(item.PropertyInfo == null ? 0 : (int)item.PropertyInfo.GetValue(o));
                }
                else if (item.TypeName == typeof(short).Name)
                {
                    ba = BitConverter.GetBytes(item.PropertyInfo == null ? (short)0 : (short)item.PropertyInfo.GetValue(o));
                }
                else if (item.TypeName == typeof(ushort).Name)
                {
                    ba = BitConverter.GetBytes(item.PropertyInfo == null ? (ushort)0 : (ushort)item.PropertyInfo.GetValue(o));
                }
                else if (item.TypeName == typeof(uint).Name)
                {
                    ba = BitConverter.GetBytes(item.PropertyInfo == null ? (uint)0 : (uint)item.PropertyInfo.GetValue(o));
                }
                else if (item.TypeName == typeof(ulong).Name)
                {
                    ba = BitConverter.GetBytes(item.PropertyInfo == null ? (ulong)0 : (ulong)item.PropertyInfo.GetValue(o));
                }
                else if (item.TypeName == typeof(long).Name)
                {
                    ba = BitConverter.GetBytes(item.PropertyInfo == null ? (long)0 : (long)item.PropertyInfo.GetValue(o));
                }
                else if (item.TypeName == typeof(double).Name)
                {
                    ba = BitConverter.GetBytes(item.PropertyInfo == null ? (double)0 : (double)item.PropertyInfo.GetValue(o));
                }
                else if (item.TypeName == typeof(byte[]).Name && item.Size > 0)
                {
                    // A sized array takes exactly Size bytes with no length, cut or padded with zeros.
                    ba = new byte[item.Size];
                    byte[] arr = item.PropertyInfo == null ? null : (byte[])item.PropertyInfo.GetValue(o);
                    if (arr != null) Array.Copy(arr, ba, Math.Min(arr.Length, item.Size));
                }
                else if (item.TypeName == typeof(byte[]).Name)
                {
                    ba = LengthWrap(item.PropertyInfo == null ? null : (byte[])item.PropertyInfo.GetValue(o));
                }
                else
                {
                    return null;
                }

                bytesList.Add(ba);
                retValSize += ba.Length;
            }

            RetVal = new byte[retValSize];

            int bytePos = 0;
            foreach (var ba in bytesList)
            {
                ba.CopyTo(RetVal, bytePos);
                bytePos += ba.Length;
            }

            return RetVal;
        }

        /// <summary>
        /// Builds a new instance through the parameterless constructor in ci, then reads items from
        /// ba starting at startIx in ClassInfo order. It reports in length how many bytes were
        /// consumed, so a caller can step to the next record. There is no bounds check, so a buffer
        /// that ends mid-record makes a BitConverter call or the copy loop throw.
        /// </summary>
        public static object FromByteArray(byte[] ba, int startIx, ClassInfo ci, out int length)
        {
            object retVal = ci.ConstrInfo.Invoke(null);
            int i = startIx;
            length = 0;

            foreach (var item in ci.ItemList)
            {
                object objTmp = null;
                if (item.TypeName == typeof(string).Name)
                {
                    ushort len = BitConverter.ToUInt16(ba, i);
                    i += 2;
                    // A zero prefix reads back as an empty string, so a null string written by
                    // ToByteArray comes back as "" rather than null.
                    if (len == 0)
                    {
                        objTmp = "";
                    }
                    else
                    {
                        objTmp = Encoding.UTF8.GetString(ba, i, len);
                    }
                    i += len;
                }
                else if (item.TypeName == typeof(ushort).Name)
                {
                    objTmp = BitConverter.ToUInt16(ba, i);
                    i += 2;
                }
                else if (item.TypeName == typeof(short).Name)
                {
                    objTmp = BitConverter.ToInt16(ba, i);
                    i += 2;
                }
                else if (item.TypeName == typeof(uint).Name)
                {
                    objTmp = BitConverter.ToUInt32(ba, i);
                    i += 4;
                }
                else if (item.TypeName == typeof(int).Name)
                {
                    objTmp = BitConverter.ToInt32(ba, i);
                    i += 4;
                }
                else if (item.TypeName == typeof(double).Name)
                {
                    objTmp = BitConverter.ToDouble(ba, i);
                    i += 8;
                }
                else if (item.TypeName == typeof(ulong).Name)
                {
                    objTmp = BitConverter.ToUInt64(ba, i);
                    i += 8;
                }
                else if (item.TypeName == typeof(long).Name)
                {
                    objTmp = BitConverter.ToInt64(ba, i);
                    i += 8;
                }
                else if (item.TypeName == typeof(byte[]).Name)
                {
                    // A sized array has no length in front: it is always Size bytes.
                    int len = item.Size;
                    // Size 0 marks an unsized array, which carries the same two-byte prefix as a
                    // string.
                    if (len == 0)
                    {
                        len = BitConverter.ToUInt16(ba, i);
                        i += 2;
                    }
                    // A zero length leaves objTmp null, so an unsized empty or null array comes
                    // back as null, not as an empty array.
                    if (len > 0)
                    {
                        byte[] arr = new byte[len];
                        for (int j = 0; j < len; j++)
                        {
                            arr[j] = ba[i + j];
                        }

                        objTmp = arr;
                        i += len;
                    }
                }

                // Bytes are consumed even when there is no PropertyInfo, which keeps the read
                // position in step with the writer. An unrecognised type name consumes no bytes
                // and assigns null.
                if (item.PropertyInfo != null)
                {
                    item.PropertyInfo.SetValue(retVal, objTmp);
                }
            }

            // Example: reading an int and the string "ab" from startIx 10 leaves i at 18, so
            // length is 8.
            length = i - startIx;
            return retVal;
        }

    }
}
