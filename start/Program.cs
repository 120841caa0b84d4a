// The program's start: see README.md.
namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
