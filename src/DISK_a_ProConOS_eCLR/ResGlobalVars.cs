/*
 * Holds the resource's shared state as statics: flags for the start and interlock inputs, the
 * steps of two step chains, the packing stop and done flags, and the CYKLER count. The retain area
 * sits in native memory behind __R, so any code reads and writes HMI_TIME_FILL_UP through that
 * pointer.
 */
namespace ProConOS_eCLR
{
   using System.Runtime.InteropServices;

   // The resource's retain area.
   public struct RetainVars
   {
      public uint HMI_TIME_FILL_UP;
   }

   // The resource's global variables, which the field I/O and the HMI set and read.
   public static unsafe class ResGlobalVars
   {
      public static bool DISK_START;
      public static bool AUTO;
      public static bool DISK_STEG_STARTAT;
      public static bool DISK_STEG_1;
      public static bool DISK_STEG_2;
      public static bool DISK_STEG_3;
      public static bool DISK_STEG_4;
      public static bool DISK_STEG_5;
      public static bool DISK_STEG_6;
      public static bool DISK_STEG_7;
      public static bool DISK_STEG_8;
      public static bool DISK_STEG_9;
      public static bool HMI_PACKNINGSDISK_START;
      public static bool DISK_CYKL_PACK_DONE;
      public static bool STOP_DISK_PACKN;
      public static short CYKLER;
      /// <summary>
      /// The memory is allocated zeroed once, when the class is first initialized, so
      /// HMI_TIME_FILL_UP starts at 0 until something writes it through __R.
      /// </summary>
      public static RetainVars* __R = (RetainVars*) NativeMemory.AllocZeroed((nuint) sizeof(RetainVars));
   }
}
