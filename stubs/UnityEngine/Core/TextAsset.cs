// Stand-in for UnityEngine.TextAsset (no engine here): the text and bytes of a file under Resources.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset()
        {
            data = new byte[0];
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
