/*
 * Collects per-adapter graphics information. It enumerates DXGI adapters with SlimDX, reads each
 * one's Direct3D 11 feature level and outputs, and looks up its driver version through a WMI
 * Win32_VideoController query matched on the adapter name. GetGraphicsCards builds the list of
 * GraphicsCard records and DoesGraphicsCardsPass judges that list. IsCardActive offers a separate
 * WMI-based activity check. Each WMI method runs a fresh query per call and keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Net.Mail;
using Microsoft.Win32;
using SlimDX.DXGI;

namespace DaylightLauncher
{
    class GraphicsUtility
    {
        /// <summary>
        /// One adapter's findings; IsActive stays false unless the adapter reports at least one
        /// output, and GetGraphicsCards always creates OutputDisplays, so it is never null there.
        /// </summary>
        public struct GraphicsCard
        {
            public String GraphicsCardName;
            public bool IsActive;
            public String CurrentFeatureLevel;
            public String DriverVersion;
            public List<String> OutputDisplays;
        }

        /// <summary>
        /// Returns true at the first WMI video controller whose Description appears inside name and
        /// whose CurrentBitsPerPixel has a value; this match is case-sensitive, unlike the one in
        /// GetDriverVersion.
        /// </summary>
        public static bool IsCardActive(String name)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController"))
            using (ManagementObjectCollection results = searcher.Get())
            {
                foreach (ManagementObject obj in results)
                {
                    PropertyData CurrentBitsPerPixel = obj.Properties["CurrentBitsPerPixel"];
                    PropertyData Description = obj.Properties["Description"];

                    if (CurrentBitsPerPixel != null && Description != null && name.Contains(Description.Value.ToString()) && CurrentBitsPerPixel.Value != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static String GetDriverVersion(String name)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController"))
            using (ManagementObjectCollection results = searcher.Get())
            {
                foreach (ManagementObject obj in results)
                {
                    PropertyData DriverVersion = obj.Properties["DriverVersion"];
                    PropertyData Description = obj.Properties["Description"];

                    // Case-insensitive match of the given name inside the controller Description;
                    // the first match wins, and "Unknown" is returned when no controller matches.
                    if (DriverVersion != null && Description != null && (Description.Value.ToString().ToLower()).Contains(name.ToLower()))
                    {
                        return DriverVersion.Value.ToString();
                    }
                }
            }
            return "Unknown";
        }

        /// <summary>
        /// True as soon as any card is both active and labelled Feature Level 11.0; an empty list
        /// yields false.
        /// </summary>
        public static bool DoesGraphicsCardsPass(List<GraphicsCard> gcList)
        {
            foreach (GraphicsCard gc in gcList)
            {
                if (gc.CurrentFeatureLevel.Contains("Feature Level 11.0") && gc.IsActive)
                {
                    return true;
                }
            }
            return false;
        }

        public static List<GraphicsCard> GetGraphicsCards()
        {
            List<GraphicsCard> returnList = new List<GraphicsCard>();
            // The factory, each adapter and each output are disposed by using blocks once they
            // have been read.
            using (Factory factory = new SlimDX.DXGI.Factory())
            {
                int adapterCount = factory.GetAdapterCount();

                for (int adapterIndex = 0; adapterIndex < adapterCount; adapterIndex++)
                {
                    using (Adapter currentAdapter = factory.GetAdapter(adapterIndex))
                    {
                        GraphicsCard gC = new GraphicsCard();
                        gC.OutputDisplays = new List<string>();
                        gC.GraphicsCardName = currentAdapter.Description.Description;

                        String feature = "";
                        // Turns the reported level into the label that DoesGraphicsCardsPass
                        // searches for, e.g. Level_11_0 becomes "Feature Level 11.0".
                        switch (SlimDX.Direct3D11.Device.GetSupportedFeatureLevel(currentAdapter))
                        {
                            case (SlimDX.Direct3D11.FeatureLevel.Level_9_1):
                                feature = "Feature Level 9.1";
                                break;
                            case (SlimDX.Direct3D11.FeatureLevel.Level_9_2):
                                feature = "Feature Level 9.2";
                                break;
                            case (SlimDX.Direct3D11.FeatureLevel.Level_9_3):
                                feature = "Feature Level 9.3";
                                break;
                            case (SlimDX.Direct3D11.FeatureLevel.Level_10_0):
                                feature = "Feature Level 10.0";
                                break;
                            case (SlimDX.Direct3D11.FeatureLevel.Level_10_1):
                                feature = "Feature Level 10.1";
                                break;
                            case (SlimDX.Direct3D11.FeatureLevel.Level_11_0):
                                feature = "Feature Level 11.0";
                                break;
                            // Any other level keeps the enum's own ToString text, which lacks the
                            // "Feature Level" wording.
                            default:
                                feature = SlimDX.Direct3D11.Device.GetSupportedFeatureLevel(currentAdapter).ToString();
                                break;
                        }
                        gC.CurrentFeatureLevel = feature;

                        int outputCount = currentAdapter.GetOutputCount();
                        for (int outputIndex = 0; outputIndex < outputCount; outputIndex++)
                        {
                            // Set inside the loop, so a card counts as active only if it has one
                            // or more outputs.
                            gC.IsActive = true;
                            using (Output output = currentAdapter.GetOutput(outputIndex))
                            {
                                // Strips every backslash and dot, so a text such as \\.\DISPLAY1
                                // becomes DISPLAY1.
                                gC.OutputDisplays.Add(output.ToString().Replace("\\", "").Replace(".", ""));
                            }
                        }

                        // Runs one WMI query per adapter, matching on the DXGI description name.
                        gC.DriverVersion = GetDriverVersion(gC.GraphicsCardName);

                        returnList.Add(gC);
                    }
                }
            }
            return returnList;
        }
    }

}
