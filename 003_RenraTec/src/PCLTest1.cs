/*
 * Exposes a fixed test string and a Dataflow check that posts 0, 1 and 2 to a BufferBlock, then
 * receives and writes them in that order.
 */
using System.Threading.Tasks.Dataflow;

namespace RenraTec
{
    public class PCLTest1
    {
       public static string Test1()
        {
            return "Test1_Tested";
        }
        public static void TestTPL(ICRDebug crdebug)
        {
            var buffer = new BufferBlock<int>();

            for (var i = 0; i < 3; i++)
                buffer.Post(i);

            for (var i = 0; i < 3; i++)
                crdebug.WriteLine(buffer.Receive().ToString());
        }
    }
}
