/*
 * One arithmetic trial: two operands, the operation symbol and the precomputed answer.
 */
namespace EFMatFluency
{
    public class EFMatFluencyDatasetItem
    {
        public string operationSymbol;
        public int num1;
        public int num2;
        public int answer;
    }
}
