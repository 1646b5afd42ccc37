// Stand-in for ZXing.Net's Unity reader: only BarcodeReader and IBarcodeReader with
// Decode(Color32[], width, height), handing the pixels on to the real ZXing.Net package.
extern alias zxing;
using UnityEngine;

namespace ZXing
{
    public interface IBarcodeReader
    {
        zxing::ZXing.Result Decode(Color32[] rawColor32, int width, int height);
    }

    public class BarcodeReader : IBarcodeReader
    {
        public zxing::ZXing.Result Decode(Color32[] rawColor32, int width, int height)
        {
            var rgba = new byte[rawColor32.Length * 4];
            for (int i = 0; i < rawColor32.Length; i++)
            {
                rgba[4 * i] = rawColor32[i].r;
                rgba[4 * i + 1] = rawColor32[i].g;
                rgba[4 * i + 2] = rawColor32[i].b;
                rgba[4 * i + 3] = rawColor32[i].a;
            }
            return new zxing::ZXing.BarcodeReaderGeneric().Decode(rgba, width, height, zxing::ZXing.RGBLuminanceSource.BitmapFormat.RGBA32);
        }
    }
}
