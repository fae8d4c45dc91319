/*
 * Runs two step sequences on each scan, driven by shared ResGlobalVars flags. The first is started
 * by DISK_START outside AUTO. It walks DISK_STEG_1 to DISK_STEG_7, holding each step until its
 * on-delay timer expires and then handing over to the next. The second is started from
 * HMI_PACKNINGSDISK_START while the first is not running. It alternates a vent delay with a fill
 * period and counts fills, stopping after five. __Init prepares the timer and counter instances
 * that __Process drives.
 */
namespace ProConOS_eCLR
{
   using System.Iec61131Lib;

   [PROGRAM]
   public class DiskPackingProgram
   {
      [FUNCTION_BLOCK]
      public TON DISK_STEG2_TON_1;

      [FUNCTION_BLOCK]
      public TON DISK_BEER1_TON_1;

      [FUNCTION_BLOCK]
      public TON DISK_BEER2_TON_1;

      [FUNCTION_BLOCK]
      public TON DISK_BEER3_TON_1;

      [FUNCTION_BLOCK]
      public TON DISK_BEER4_TON_1;

      [FUNCTION_BLOCK]
      public TON DISK_BEER5_TON_1;

      [FUNCTION_BLOCK]
      public TON DISK_BEER6_TON_1;

      [FUNCTION_BLOCK]
      public TON BEER_VENT_OPEN;

      [FUNCTION_BLOCK]
      public TON LIFT_FILLING;

      [FUNCTION_BLOCK]
      public CTUD CYKLER_DISK_PACKN;

      [FUNCTION_BLOCK]
      public TON RESET_CYKL_P;
      public ScanContext Context;
      /// <summary>
      /// Each __temp field latches a condition once, so both following ifs see the same value even
      /// after the first one changes an input of that condition.
      /// </summary>
      public bool __temp_1;
      public bool __temp_2;
      public bool __temp_3;
      public bool __temp_4;
      public bool __temp_5;
      public bool __temp_6;
      public bool __temp_7;
      public bool __temp_8;
      public bool __temp_9;
      /// <summary>
      /// Prepares every timer and counter instance; __RInit and rctor are empty.
      /// </summary>
      public void __Init()
      {
         this.DISK_STEG2_TON_1.__Init();
         this.DISK_BEER1_TON_1.__Init();
         this.DISK_BEER2_TON_1.__Init();
         this.DISK_BEER3_TON_1.__Init();
         this.DISK_BEER4_TON_1.__Init();
         this.DISK_BEER5_TON_1.__Init();
         this.DISK_BEER6_TON_1.__Init();
         this.BEER_VENT_OPEN.__Init();
         this.LIFT_FILLING.__Init();
         this.CYKLER_DISK_PACKN.__Init();
         this.RESET_CYKL_P.__Init();
      }
      public void __RInit()
      {
      }
      public void rctor()
      {
      }
      public unsafe void __Process()
      {
         // The !DISK_STEG_STARTAT term lets a held DISK_START start only one run. __temp_1 keeps
         // the second if true although the first has already set STARTAT.
         this.__temp_1 = ResGlobalVars.DISK_START & !ResGlobalVars.AUTO & !ResGlobalVars.DISK_STEG_STARTAT;
         if (this.__temp_1) {
            ResGlobalVars.DISK_STEG_STARTAT = true;
         }
         if (this.__temp_1) {
            ResGlobalVars.DISK_STEG_1 = true;
         }
         // Each step feeds its own TON. When Q goes true after the preset (5000 here, 10000 for
         // the later steps), the next step is set and the current one cleared. That drops this
         // timer's IN, so it resets on the next scan.
         this.DISK_STEG2_TON_1.IN = ResGlobalVars.DISK_STEG_1;
         this.DISK_STEG2_TON_1.PT = 5000u;
         this.DISK_STEG2_TON_1.__Process();
         this.__temp_2 = this.DISK_STEG2_TON_1.Q;
         if (this.__temp_2) {
            ResGlobalVars.DISK_STEG_2 = true;
         }
         if (this.__temp_2) {
            ResGlobalVars.DISK_STEG_1 = false;
         }
         this.DISK_BEER1_TON_1.IN = ResGlobalVars.DISK_STEG_2;
         this.DISK_BEER1_TON_1.PT = 10000u;
         this.DISK_BEER1_TON_1.__Process();
         this.__temp_3 = this.DISK_BEER1_TON_1.Q;
         if (this.__temp_3) {
            ResGlobalVars.DISK_STEG_3 = true;
         }
         if (this.__temp_3) {
            ResGlobalVars.DISK_STEG_2 = false;
         }
         this.DISK_BEER2_TON_1.IN = ResGlobalVars.DISK_STEG_3;
         this.DISK_BEER2_TON_1.PT = 10000u;
         this.DISK_BEER2_TON_1.__Process();
         this.__temp_4 = this.DISK_BEER2_TON_1.Q;
         if (this.__temp_4) {
            ResGlobalVars.DISK_STEG_4 = true;
         }
         if (this.__temp_4) {
            ResGlobalVars.DISK_STEG_3 = false;
         }
         this.DISK_BEER3_TON_1.IN = ResGlobalVars.DISK_STEG_4;
         this.DISK_BEER3_TON_1.PT = 10000u;
         this.DISK_BEER3_TON_1.__Process();
         this.__temp_5 = this.DISK_BEER3_TON_1.Q;
         if (this.__temp_5) {
            ResGlobalVars.DISK_STEG_5 = true;
         }
         if (this.__temp_5) {
            ResGlobalVars.DISK_STEG_4 = false;
         }
         this.DISK_BEER4_TON_1.IN = ResGlobalVars.DISK_STEG_5;
         this.DISK_BEER4_TON_1.PT = 10000u;
         this.DISK_BEER4_TON_1.__Process();
         this.__temp_6 = this.DISK_BEER4_TON_1.Q;
         if (this.__temp_6) {
            ResGlobalVars.DISK_STEG_6 = true;
         }
         if (this.__temp_6) {
            ResGlobalVars.DISK_STEG_5 = false;
         }
         this.DISK_BEER5_TON_1.IN = ResGlobalVars.DISK_STEG_6;
         this.DISK_BEER5_TON_1.PT = 10000u;
         this.DISK_BEER5_TON_1.__Process();
         this.__temp_7 = this.DISK_BEER5_TON_1.Q;
         if (this.__temp_7) {
            ResGlobalVars.DISK_STEG_7 = true;
         }
         if (this.__temp_7) {
            ResGlobalVars.DISK_STEG_6 = false;
         }
         this.DISK_BEER6_TON_1.IN = ResGlobalVars.DISK_STEG_7;
         this.DISK_BEER6_TON_1.PT = 10000u;
         this.DISK_BEER6_TON_1.__Process();
         // Step 7's timer ends the run by clearing the step and STARTAT, so DISK_START can begin a
         // new run.
         this.__temp_8 = this.DISK_BEER6_TON_1.Q;
         if (this.__temp_8) {
            ResGlobalVars.DISK_STEG_7 = false;
         }
         if (this.__temp_8) {
            ResGlobalVars.DISK_STEG_STARTAT = false;
         }
         // Step 8 can only be set while the first sequence is idle, and it stays set until done or
         // stop clears it.
         if (ResGlobalVars.HMI_PACKNINGSDISK_START & !ResGlobalVars.DISK_STEG_STARTAT) {
            ResGlobalVars.DISK_STEG_8 = true;
         }
         // The vent delay runs only between fills. While step 9 is on, IN is false and the timer
         // resets, so every fill is preceded by a fresh 1000 delay.
         this.BEER_VENT_OPEN.IN = ResGlobalVars.DISK_STEG_8 & !ResGlobalVars.DISK_STEG_9 & !ResGlobalVars.DISK_CYKL_PACK_DONE;
         this.BEER_VENT_OPEN.PT = 1000u;
         this.BEER_VENT_OPEN.__Process();
         if (this.BEER_VENT_OPEN.Q) {
            ResGlobalVars.DISK_STEG_9 = true;
         }
         this.LIFT_FILLING.IN = ResGlobalVars.DISK_STEG_9;
         // The fill time is read through the ResGlobalVars.__R pointer, which is why the method is
         // unsafe. Q clears step 9, ending one fill.
         this.LIFT_FILLING.PT = ResGlobalVars.__R->HMI_TIME_FILL_UP;
         this.LIFT_FILLING.__Process();
         if (this.LIFT_FILLING.Q) {
            ResGlobalVars.DISK_STEG_9 = false;
         }
         // CTUD counts each rising edge of step 9 as one fill. With PV 5, QU turns on when CV
         // reaches 5, so the fifth fill sets DISK_CYKL_PACK_DONE.
         this.CYKLER_DISK_PACKN.CU = ResGlobalVars.DISK_STEG_9;
         // The counter resets only after done or stop has held for 50. Until then CV keeps its
         // count and QU stays on.
         this.RESET_CYKL_P.IN = ResGlobalVars.DISK_CYKL_PACK_DONE | ResGlobalVars.STOP_DISK_PACKN;
         this.RESET_CYKL_P.PT = 50u;
         this.RESET_CYKL_P.__Process();
         this.CYKLER_DISK_PACKN.RESET = this.RESET_CYKL_P.Q;
         this.CYKLER_DISK_PACKN.PV = 5;
         this.CYKLER_DISK_PACKN.__Process();
         ResGlobalVars.CYKLER = this.CYKLER_DISK_PACKN.CV;
         ResGlobalVars.DISK_CYKL_PACK_DONE = this.CYKLER_DISK_PACKN.QU;
         // Done or stop clears both packing steps, halting vent and fill.
         this.__temp_9 = ResGlobalVars.DISK_CYKL_PACK_DONE | ResGlobalVars.STOP_DISK_PACKN;
         if (this.__temp_9) {
            ResGlobalVars.DISK_STEG_8 = false;
         }
         if (this.__temp_9) {
            ResGlobalVars.DISK_STEG_9 = false;
         }
         // STOP is updated last, so a released HMI start is seen by the stop checks on the next
         // scan.
         ResGlobalVars.STOP_DISK_PACKN = !ResGlobalVars.HMI_PACKNINGSDISK_START;
      }
   }
}
