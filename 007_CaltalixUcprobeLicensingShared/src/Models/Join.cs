/*
 * Three generic holder classes pair two, three or four values of independent types in public
 * fields named Item1 onward.
 */
namespace Caltalix.Ucprobe.Licensing.Shared.Models {
    public class Join<A, B, C, D>
    {
        public A Item1;
        public B Item2;
        public C Item3;
        public D Item4;
    }

    public class Join<A, B, C>
    {
        public A Item1;
        public B Item2;
        public C Item3;
    }

    public class Join<A, B>
    {
        public A Item1;
        public B Item2;
    }
}
