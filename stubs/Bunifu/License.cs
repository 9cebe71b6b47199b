// Stand-in for the Bunifu UI library's licence check (the library is not served by NuGet).
// It stands for a licence server and always refuses.
using System;

namespace Bunifu.Framework.LICENSE
{
    public static class License
    {
        public static void RuntimeAuth(string name, string email, string key)
        {
            throw new UnauthorizedAccessException($"The licence of {name} ({email}) was refused.");
        }
    }
}
