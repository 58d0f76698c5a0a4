// Stand-in for WPFMediaKit and DirectShowLib, which no registry here serves: a video capture device
// and its renderer are not rebuilt. Only the members calnoTo calls are here; with no DirectShow on
// this machine there are no capture devices, and the element plays nothing.
using System;
using System.Windows.Controls;
using DirectShowLib;

namespace DirectShowLib
{
    public class DsDevice
    {
        public DsDevice(string name) => Name = name;

        public string Name { get; }
    }
}

namespace WPFMediaKit.DirectShow.Controls
{
    public static class MultimediaUtil
    {
        public static DsDevice[] VideoInputDevices => Array.Empty<DsDevice>();
    }

    public class VideoCaptureElement : Image
    {
        public DsDevice? VideoCaptureDevice { get; set; }

        public void Play()
        {
        }
    }
}
