/*
 * Encodes the bytes held in pendingBytes as Base64 and writes the characters to a TextWriter.
 * FlushCharBuffer, Flush and FinalizeOutput all do the same work: convert the first
 * pendingByteCount bytes into charBuffer, write those chars, then set the count to zero.
 */
#region Using
using System;
using System.IO;
#endregion

namespace Base64Encoding
{
  class Base64Encoder
  {
    private readonly char[] charBuffer;
    private readonly TextWriter writer;

    private byte[] pendingBytes;
    private int pendingByteCount;

    public void FlushCharBuffer(){
      while (pendingByteCount > 0)
      {
        // Convert.ToBase64CharArray returns the number of padded chars it wrote (4 bytes give 8
        // chars). The count is then set to zero, so this loop body runs at most once per call.
        int num = Convert.ToBase64CharArray(pendingBytes, 0, pendingByteCount, charBuffer, 0);
        this.WriteChars(charBuffer, 0, num);
        pendingByteCount = 0;
      }
    }

    private void WriteChars(char[] chars, int index, int count)
    {
      this.writer.Write(chars, index, count);
    }

    public void Flush(){
      while (pendingByteCount > 0)
      {
        int num = Convert.ToBase64CharArray(pendingBytes, 0, pendingByteCount, charBuffer, 0);
        this.WriteChars(charBuffer, 0, num);
        pendingByteCount = 0;
      }
    }

    public void FinalizeOutput(){
      while (pendingByteCount > 0)
      {
        int num = Convert.ToBase64CharArray(pendingBytes, 0, pendingByteCount, charBuffer, 0);
        this.WriteChars(charBuffer, 0, num);
        pendingByteCount = 0;
      }
    }
  }
}
