// Stand-in for the ProConOS eCLR runtime's IEC 61131-3 library: only the members
// that DiskPackingProgram uses, with the IEC 61131-3 behaviour of each.
namespace System.Iec61131Lib
{
   public class PROGRAMAttribute : Attribute
   {
   }

   public class FUNCTION_BLOCKAttribute : Attribute
   {
   }

   public class ScanContext
   {
   }

   // On-delay timer: Q turns true once IN has stayed true for PT ms.
   public struct TON
   {
      public bool IN;
      public uint PT;
      public bool Q;
      private bool running;
      private long start;

      public void __Init()
      {
         this = default;
      }

      public void __Process()
      {
         if (!this.IN) {
            this.running = false;
         } else if (!this.running) {
            this.running = true;
            this.start = Environment.TickCount64;
         }
         this.Q = this.running && Environment.TickCount64 - this.start >= this.PT;
      }
   }

   // Up-down counter, its counting up: each rising edge of CU adds one to CV, RESET sets it to 0.
   public struct CTUD
   {
      public bool CU;
      public bool RESET;
      public short PV;
      public short CV;
      public bool QU;
      private bool lastCU;

      public void __Init()
      {
         this = default;
      }

      public void __Process()
      {
         if (this.RESET) {
            this.CV = 0;
         } else if (this.CU && !this.lastCU) {
            // This stub counts on without a limit. An IEC 61131-3 CTUD stops counting at the
            // maximum.
            this.CV++;
         }
         this.lastCU = this.CU;
         this.QU = this.CV >= this.PV;
      }
   }
}
