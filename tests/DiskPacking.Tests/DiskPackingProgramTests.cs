/*
 * Drives DiskPackingProgram scan by scan against the shared ResGlobalVars and checks when its step
 * flags and counter change, measured in real milliseconds from Environment.TickCount64. Each test
 * starts from zeroed globals and a freshly initialized program, sets inputs directly, then calls
 * ScanUntil with a window counted from the scan in which an earlier change showed. A full wash
 * chain waits at least 5000 + 5 × 10000 + 10000 ms, so these tests take real time.
 */
namespace ProConOS_eCLR
{
   using System;
   using System.Reflection;
   using System.Threading;
   using Xunit;

   // One class: the globals are shared statics, so the tests run one after another.
   public unsafe class DiskPackingProgramTests
   {
      private readonly DiskPackingProgram program = new DiskPackingProgram();

      /// <summary>
      /// Puts every static back to its default (false or 0), since a value left by an earlier test
      /// would carry over. Activator.CreateInstance cannot build a pointer, so __R is skipped and
      /// the retain value is zeroed through it instead.
      /// </summary>
      public DiskPackingProgramTests()
      {
         foreach (FieldInfo field in typeof(ResGlobalVars).GetFields()) {
            if (!field.FieldType.IsPointer) {
               field.SetValue(null, Activator.CreateInstance(field.FieldType));
            }
         }
         ResGlobalVars.__R->HMI_TIME_FILL_UP = 0;
         this.program.__Init();
      }

      // Scans about every 10 ms, as the runtime's cyclic task does, until the condition holds,
      // which may come no sooner than ms after the tick from, and not long after; returns when that scan began.
      private long ScanUntil(Func<bool> condition, long from, long ms)
      {
         while (true) {
            long began = Environment.TickCount64;
            this.program.__Process();
            long now = Environment.TickCount64;
            if (condition()) {
               // Example: with from = 1000 and ms = 5000, a condition seen at now = 5990 fails
               // here, while one first met at now = 6400 passes, because 6400 is below the 6500
               // limit. Returning began rather than now makes the next window start no later than
               // the scan that showed the change.
               Assert.True(now >= from + ms, "came before its time");
               return began;
            }
            Assert.True(now < from + ms + 500, "did not come in time");
            Thread.Sleep(10);
         }
      }

      /// <summary>
      /// n must be 1 to 9, because only DISK_STEG_1 to DISK_STEG_9 exist. Any other n makes
      /// GetField return null, and the GetValue call then throws.
      /// </summary>
      private static bool Step(int n)
      {
         return (bool) typeof(ResGlobalVars).GetField("DISK_STEG_" + n).GetValue(null);
      }

      [Fact]
      public void WashChainRunsItsStepsOnTheirTimersThenEnds()
      {
         ResGlobalVars.DISK_START = true;
         // With from set to now and ms = 0, only the 500 ms lateness limit applies.
         long at = this.ScanUntil(() => ResGlobalVars.DISK_STEG_1 & ResGlobalVars.DISK_STEG_STARTAT, Environment.TickCount64, 0);
         ResGlobalVars.DISK_START = false;
         // The lambda captures n but is only called inside this iteration's ScanUntil, so it sees
         // the current n. Step 2 is expected 5000 ms after step 1 and each later step 10000 ms
         // after the one before, with the previous step already cleared.
         for (int n = 2; n <= 7; n++) {
            at = this.ScanUntil(() => Step(n), at, n == 2 ? 5000 : 10000);
            Assert.False(Step(n - 1));
         }
         this.ScanUntil(() => !ResGlobalVars.DISK_STEG_7, at, 10000);
         Assert.False(ResGlobalVars.DISK_STEG_STARTAT);
      }

      [Fact]
      public void NeitherJobStartsAgainstItsInterlock()
      {
         ResGlobalVars.DISK_START = true;
         ResGlobalVars.AUTO = true;
         // AUTO is set, so the wash chain must not start on this scan.
         this.program.__Process();
         Assert.False(ResGlobalVars.DISK_STEG_1 | ResGlobalVars.DISK_STEG_STARTAT);
         // A running wash chain (DISK_STEG_STARTAT) must likewise hold back packing.
         ResGlobalVars.DISK_STEG_STARTAT = true;
         ResGlobalVars.HMI_PACKNINGSDISK_START = true;
         this.program.__Process();
         Assert.False(ResGlobalVars.DISK_STEG_8);
      }

      [Fact]
      public void PackingCountsFiveFillsThenStartsAgain()
      {
         // The test expects each fill to take at least 1000 ms from the previous step and step 9
         // to last at least 300 ms, the value set here.
         ResGlobalVars.__R->HMI_TIME_FILL_UP = 300;
         ResGlobalVars.HMI_PACKNINGSDISK_START = true;
         long at = this.ScanUntil(() => ResGlobalVars.DISK_STEG_8, Environment.TickCount64, 0);
         // Fills 1 to 4 end in step 9 with CYKLER equal to the fill number. Fill 5 sets
         // DISK_CYKL_PACK_DONE instead, so the test does not wait for step 9 to drop.
         for (short fill = 1; fill <= 5; fill++) {
            at = this.ScanUntil(() => ResGlobalVars.DISK_STEG_9 | ResGlobalVars.DISK_CYKL_PACK_DONE, at, 1000);
            Assert.Equal(fill, ResGlobalVars.CYKLER);
            Assert.Equal(fill == 5, ResGlobalVars.DISK_CYKL_PACK_DONE);
            if (fill < 5) {
               at = this.ScanUntil(() => !ResGlobalVars.DISK_STEG_9, at, 300);
            }
         }
         Assert.False(ResGlobalVars.DISK_STEG_8 | ResGlobalVars.DISK_STEG_9);
         // Within about 50 ms to 550 ms the counter resets, and because start is still held, step
         // 8 begins again.
         this.ScanUntil(() => ResGlobalVars.CYKLER == 0, at, 50);
         Assert.True(ResGlobalVars.DISK_STEG_8 & !ResGlobalVars.DISK_CYKL_PACK_DONE);
      }

      [Fact]
      public void ReleasingTheStartStopsPacking()
      {
         ResGlobalVars.__R->HMI_TIME_FILL_UP = 300;
         ResGlobalVars.HMI_PACKNINGSDISK_START = true;
         long at = this.ScanUntil(() => ResGlobalVars.CYKLER == 1, Environment.TickCount64, 1000);
         // Released after the first fill, packing must stop: STOP_DISK_PACKN is set, the count
         // clears and both steps go low.
         ResGlobalVars.HMI_PACKNINGSDISK_START = false;
         this.ScanUntil(() => ResGlobalVars.CYKLER == 0, at, 50);
         Assert.True(ResGlobalVars.STOP_DISK_PACKN);
         Assert.False(ResGlobalVars.DISK_STEG_8 | ResGlobalVars.DISK_STEG_9);
      }
   }
}
