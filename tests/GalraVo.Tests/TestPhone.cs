using System;
using System.IO;
using PhoneStub;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>Starts the app on the phone of DESIGN.md §4 with a fresh folder, as after installing it.</summary>
    public static class TestPhone
    {
        public static Phone Start()
        {
            Environment.SetEnvironmentVariable("GALRAVO_PHONE_DIR", Path.Combine(Path.GetTempPath(), "galravo-test-" + Guid.NewGuid().ToString("N")));
            return Phone.Start();
        }
    }

    [CollectionDefinition("phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }
}
