// Stand-in for the booking web services: entry point.
// dotnet run --project stubs/BookingServer -- --urls http://127.0.0.1:5080
namespace BookingServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServerApp.Build(args).Run();
        }
    }
}
