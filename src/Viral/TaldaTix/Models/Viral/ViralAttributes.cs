/*
 * Holds a nested property attribute, Chunkable, that records a maximum object count per chunk for
 * the property it marks.
 */
using System;

namespace TaldaTix.Models.Viral
{
    public class ViralAttributes
    {
        public ViralAttributes()
        {
        }

        [AttributeUsage(AttributeTargets.Property)]
        public class Chunkable : Attribute
        {
            private int maxObjCountPerChunk;
            public int MaxObjCountPerChunk
            {
                get { return maxObjCountPerChunk; }
                set { maxObjCountPerChunk = value; }
            }

            /// <summary>
            /// Without an argument the limit is 1000; the value is stored as given, with no check
            /// on zero or negative numbers.
            /// </summary>
            public Chunkable(int ObjectsPerChunk = 1000)
            {
                this.MaxObjCountPerChunk = ObjectsPerChunk;
            }
        }
    }
}
