using System;
using DazzleUI2.Demo.ifly.ocr.model;

namespace DazzleUI2.Demo.ifly.ocr
{
    public static class IFlyOcrUtil
    {
        public static Data parse(string reply)
        {
            throw new NotImplementedException();
        }
    }
}
