// Stand-in for the host platform: the utilities' triple of three values (fields first, second and third).
namespace PELTELOR.ElreVia.Utilities
{
    public class Triple<T1, T2, T3>
    {
        public T1 first;

        public T2 second;

        public T3 third;

        public Triple(T1 first, T2 second, T3 third)
        {
            this.first = first;
            this.second = second;
            this.third = third;
        }
    }
}
