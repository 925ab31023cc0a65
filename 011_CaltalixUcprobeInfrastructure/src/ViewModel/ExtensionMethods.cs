using System;
using System.Diagnostics;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Infrastructure.ViewModel
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Converts the update's raw bytes by the type and size of the symbol it carries.
        /// </summary>
        public static double _GetValue(this ControlUpdate controlUpdate)
        {
            return _GetValue(controlUpdate.Value, controlUpdate.Symbol);
        }

        /// <summary>
        /// Turns raw target memory into a double by the symbol's declared size and a lower-cased
        /// match on its type name. SizeInBytes and the array length must agree. Any combination not
        /// handled below returns 0.
        /// </summary>
        public static double _GetValue(this byte[] value, ProbeSymbol containedSymbol)
        {
            var symbolType = containedSymbol.DataType.ToLower();

            if (containedSymbol.SizeInBytes == 1 && value.Length == 1)
            {
                // "unsign" is tested before "sign" because "unsigned" also contains "sign". Byte
                // 0xFF gives 255 here and -1 in the signed branch.
                if (symbolType.Contains("unsign"))
                {
                    // don't need conversion here as enum is created as one byte size
                    return value[0];
                }
                if (symbolType.Contains("sign"))
                {
                    try
                    {
                        // casting manually in double conversion above 0x7f is crashing
                        return unchecked((sbyte)value[0]);
                    } catch (System.Exception)
                    {
                        // we want this value to be scaled on chart, so return 127 for boundary condition
                        return (double)SByte.MaxValue;
                    }
                
                }
                // don't need conversion here as enum is created as one byte size
                return value[0];
            }
            if (containedSymbol.SizeInBytes == 2 && value.Length == 2)
            {
                if (symbolType.Contains("unsig"))
                {
                    try
                    {
                        // BitConverter reads in host byte order, which is little-endian on x86:
                        // {0x34, 0x12} gives 0x1234 = 4660.
                        return BitConverter.ToUInt16(value, 0);
                    }
                    catch (System.Exception)
                    {
                        // we want this value to be scaled on chart, so return 65535 for boundary condition
                        return UInt16.MaxValue;
                    }
                    
                }
                // Any 2-byte type whose name lacks "unsig" is read as signed.
                try
                {
                    return BitConverter.ToInt16(value, 0);
                }
                catch (System.Exception)
                {
                    // we want this value to be scaled on chart, so return 32767 for boundary condition
                    return Int16.MaxValue;
                }
               
            }
            if (containedSymbol.SizeInBytes == 4)
            {
                // A 4-byte type must name int or long to be read as an integer. Other 4-byte types
                // fall through to the float check further down.
                if (symbolType.Contains("int") || symbolType.Contains("long"))
                {
                    if (value.Length == 4)
                    {
                        if (symbolType.Contains("unsig"))
                        {
                            try
                            {
                                return BitConverter.ToUInt32(value, 0);
                            }
                            catch (System.Exception)
                            {
                                // we want this value to be scaled on chart, so return 4294967295 for boundary condition
                                return UInt32.MaxValue;
                            }
                           
                        }
                        try
                        {
                            return BitConverter.ToInt32(value, 0);
                        }
                        catch (System.Exception)
                        {
                            // we want this value to be scaled on chart, so return 2147483647 for boundary condition
                            return Int32.MaxValue;
                        }
                       
                    }
                }
            }
            if (containedSymbol.SizeInBytes == 8)
            {
                if (symbolType.Contains("int") || symbolType.Contains("long"))
                {
                    if (value.Length == 8)
                    {
                        if (symbolType.Contains("unsig"))
                        {
                            try
                            {
                                // Values above 2^53 lose precision when widened to double.
                                return BitConverter.ToUInt64(value, 0);
                            }
                            catch (System.Exception)
                            {
                                // we want this value to be scaled on chart, so return 18446744073709551615 for boundary condition
                                return UInt64.MaxValue;
                            }

                        }
                        try
                        {
                            return BitConverter.ToInt64(value, 0);
                        }
                        catch (System.Exception)
                        {
                            // we want this value to be scaled on chart, so return 9223372036854775807 for boundary condition
                            return Int64.MaxValue;
                        }

                    }
                }
            }
            // Reached for 4-byte symbols not matched as integers. It needs "float" in the name and
            // exactly 4 bytes.
            if (containedSymbol.SizeInBytes == 4)
            {
                if (symbolType.Contains("float") && value.Length == 4)
                {
                    try
                    {
                        return BitConverter.ToSingle(value, 0);
                    }
                    catch (System.Exception)
                    {
                        // we want this value to be scaled on chart, so return 3.4e38 for boundary condition
                        return Single.MaxValue;
                    }
                }
            }
            if (containedSymbol.SizeInBytes == 8)
            {
                if (symbolType.Contains("double") && value.Length == 8)
                {
                    try
                    {
                        return BitConverter.ToDouble(value, 0);
                    }
                    catch (System.Exception)
                    {
                        // we want this value to be scaled on chart, so return 1.7e308 for boundary condition
                        return Double.MaxValue;
                    }

                }
            }
            // shouldn't really get here
            if (Debugger.IsAttached)
            {
                // An unmatched size, length or type name stops here when a debugger is attached.
                // Otherwise it yields 0, which is indistinguishable from a real zero reading.
                Debugger.Break();
            }
            return 0;

        }
    }
}
