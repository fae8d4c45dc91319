// Stand-in for the eCLR runtime's cyclic task and the HMI: runs DiskPackingProgram every 10 ms,
// sets ResGlobalVars from NAME=VALUE lines on standard input, and prints them when they change.
namespace ProConOS_eCLR
{
   using System;
   using System.Collections.Concurrent;
   using System.Linq;
   using System.Reflection;
   using System.Threading;
   using System.Threading.Tasks;

   public static unsafe class Runtime
   {
      private static readonly FieldInfo[] Vars = typeof(ResGlobalVars).GetFields()
         .Concat(typeof(RetainVars).GetFields()).Where(f => !f.FieldType.IsPointer).ToArray();

      public static void Main()
      {
         var lines = new ConcurrentQueue<string>();
         Task.Run(() => {
            for (string line; (line = Console.ReadLine()) != null;) {
               lines.Enqueue(line);
            }
            lines.Enqueue(null);
         });
         var program = new DiskPackingProgram();
         program.__Init();
         program.__RInit();
         long start = Environment.TickCount64;
         string shown = null;
         while (true) {
            while (lines.TryDequeue(out string line)) {
               if (line == null) {
                  return;
               }
               Set(line);
            }
            program.__Process();
            string values = string.Join(" ", Vars.Select(f => f.Name + "=" + f.GetValue(f.IsStatic ? null : *ResGlobalVars.__R)));
            if (values != shown) {
               Console.WriteLine((Environment.TickCount64 - start) + " ms: " + values);
               shown = values;
            }
            Thread.Sleep(10);
         }
      }

      private static void Set(string line)
      {
         string[] pair = line.Split('=', 2);
         FieldInfo field = Vars.FirstOrDefault(f => f.Name == pair[0].Trim());
         if (field == null) {
            Console.WriteLine(pair[0] + " is no variable");
            return;
         }
         object retain = *ResGlobalVars.__R;
         try {
            field.SetValue(field.IsStatic ? null : retain, Convert.ChangeType(pair.Length > 1 ? pair[1].Trim() : "", field.FieldType));
         } catch (Exception) {
            Console.WriteLine(line + ": the value does not parse as " + field.FieldType.Name);
            return;
         }
         *ResGlobalVars.__R = (RetainVars) retain;
      }
   }
}
