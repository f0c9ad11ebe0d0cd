// Stand-in for SlimDX (DirectX), a device these machines lack: it reports the adapters listed in the
// file that SLIMDX_ADAPTERS names, one a line, "description|feature level|output,output". It holds no
// native objects, so Dispose has nothing to release.
using System;
using System.Collections.Generic;
using System.IO;
using SlimDX.Direct3D11;

namespace SlimDX.DXGI
{
    public class Factory : IDisposable
    {
        private List<Adapter> adapters = new List<Adapter>();

        public Factory()
        {
            String path = Environment.GetEnvironmentVariable("SLIMDX_ADAPTERS");
            if (String.IsNullOrEmpty(path))
            {
                return;
            }
            foreach (String line in File.ReadAllLines(path))
            {
                if (line.Trim() != "")
                {
                    adapters.Add(new Adapter(line.Split('|')));
                }
            }
        }

        public int GetAdapterCount()
        {
            return adapters.Count;
        }

        public Adapter GetAdapter(int index)
        {
            return adapters[index];
        }

        public void Dispose()
        {
        }
    }

    public class Adapter : IDisposable
    {
        private List<Output> outputs = new List<Output>();

        internal FeatureLevel FeatureLevel;

        internal Adapter(String[] fields)
        {
            Description = new AdapterDescription(fields[0]);
            FeatureLevel = (FeatureLevel)Enum.Parse(typeof(FeatureLevel), fields[1]);
            foreach (String name in fields[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                outputs.Add(new Output(name));
            }
        }

        public AdapterDescription Description { get; private set; }

        public int GetOutputCount()
        {
            return outputs.Count;
        }

        public Output GetOutput(int index)
        {
            return outputs[index];
        }

        public void Dispose()
        {
        }
    }

    public struct AdapterDescription
    {
        public AdapterDescription(String description) : this()
        {
            Description = description;
        }

        public String Description { get; private set; }
    }

    public class Output : IDisposable
    {
        private String deviceName;

        internal Output(String name)
        {
            deviceName = name;
        }

        public override String ToString()
        {
            return deviceName;
        }

        public void Dispose()
        {
        }
    }
}

namespace SlimDX.Direct3D11
{
    public enum FeatureLevel
    {
        Level_9_1 = 0x9100,
        Level_9_2 = 0x9200,
        Level_9_3 = 0x9300,
        Level_10_0 = 0xa000,
        Level_10_1 = 0xa100,
        Level_11_0 = 0xb000
    }

    public class Device
    {
        /// <summary>
        /// This stub returns the level read from the adapter's line, whereas SlimDX asks the driver
        /// for the highest level the adapter supports.
        /// </summary>
        public static FeatureLevel GetSupportedFeatureLevel(SlimDX.DXGI.Adapter adapter)
        {
            return adapter.FeatureLevel;
        }
    }
}
