// Stands in for the ERP's automation API (InsERT): makes each object handed out a COM object, as the host's
// COM server gives them. The object is an RCW (Marshal.GetObjectForIUnknown) over a small hand-made IUnknown
// whose QueryInterface forwards to the managed object's CCW. Interface pointers are handed out as copies of
// the CCW's, so the runtime does not recognise its own CCW and unwrap it back to the managed object.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace InsERT
{
    internal static class Kom
    {
        private delegate int QueryInterfaceFn(IntPtr self, ref Guid iid, out IntPtr ppv);
        private delegate uint LicznikFn(IntPtr self);

        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        private static readonly QueryInterfaceFn qi = QueryInterface;
        private static readonly LicznikFn addRef = AddRef, release = Release;
        private static readonly Dictionary<IntPtr, KeyValuePair<IntPtr, int>> obiekty = new Dictionary<IntPtr, KeyValuePair<IntPtr, int>>();
        private static IntPtr vtable;

        /// <summary>A COM object (RCW) for the managed object, seen as interface T.</summary>
        public static T Owin<T>(object obiekt) where T : class
        {
            if (obiekt == null)
                return null;
            lock (obiekty)
            {
                if (vtable == IntPtr.Zero)
                {
                    vtable = Marshal.AllocHGlobal(3 * IntPtr.Size);
                    Marshal.WriteIntPtr(vtable, 0, Marshal.GetFunctionPointerForDelegate(qi));
                    Marshal.WriteIntPtr(vtable, IntPtr.Size, Marshal.GetFunctionPointerForDelegate(addRef));
                    Marshal.WriteIntPtr(vtable, 2 * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(release));
                }
            }
            IntPtr unk = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(unk, vtable);
            lock (obiekty)
                obiekty[unk] = new KeyValuePair<IntPtr, int>(Marshal.GetIUnknownForObject(obiekt), 1);
            object rcw = Marshal.GetObjectForIUnknown(unk);
            Marshal.Release(unk);
            return (T)rcw;
        }

        private static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            if (iid == IID_IUnknown)
            {
                AddRef(self);
                ppv = self;
                return 0;
            }
            IntPtr ccw;
            lock (obiekty)
                ccw = obiekty[self].Key;
            int hr = Marshal.QueryInterface(ccw, ref iid, out IntPtr wsk);
            if (hr != 0)
            {
                ppv = IntPtr.Zero;
                return hr;
            }
            // A copy of the CCW's interface pointer (vtable and CCW) that the runtime does not know as its own CCW.
            ppv = Marshal.AllocHGlobal(2 * IntPtr.Size);
            Marshal.WriteIntPtr(ppv, 0, Marshal.ReadIntPtr(wsk, 0));
            Marshal.WriteIntPtr(ppv, IntPtr.Size, Marshal.ReadIntPtr(wsk, IntPtr.Size));
            return 0;
        }

        private static uint AddRef(IntPtr self)
        {
            lock (obiekty)
            {
                var wpis = obiekty[self];
                obiekty[self] = new KeyValuePair<IntPtr, int>(wpis.Key, wpis.Value + 1);
                return (uint)(wpis.Value + 1);
            }
        }

        private static uint Release(IntPtr self)
        {
            lock (obiekty)
            {
                var wpis = obiekty[self];
                if (wpis.Value > 1)
                {
                    obiekty[self] = new KeyValuePair<IntPtr, int>(wpis.Key, wpis.Value - 1);
                    return (uint)(wpis.Value - 1);
                }
                obiekty.Remove(self);
                Marshal.Release(wpis.Key);
                Marshal.FreeHGlobal(self);
                return 0;
            }
        }
    }
}
