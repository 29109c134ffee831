/*
 * A growable char array with a write position. Append and AppendChar add one char each and
 * reallocate when the array is full. The getters hand out the live internal array, in which only
 * the first Position chars are content. Clear, ResetBuffer and Reinitialize all switch back to one
 * shared empty array.
 */
#region Using
using System;
#endregion

namespace CharBuffers
{
  class CharBuffer{
    private char[] chars;
    private int position;

    public char[] GetCharArray(){
      return chars;
    }

    public int Position
    {
      get
      {
        return position;
      }
      set
      {
        position = value;
      }
    }

    public void Append(char value){
      // EnsureSize(1) allocates (position + 1) * 2 slots, so as the buffer fills its length goes 0
      // → 2 → 6 → 14. The loop re-checks until a slot is free.
      while (position == chars.Length)
        this.EnsureSize(1);
      chars[position++] = value;
    }

    public void Clear(){
      chars = EmptyChars;
      position = 0;
    }

    public char[] GetCharData(){
      return chars;
    }

    public void AppendChar(char value){
      while (position == chars.Length)
        this.EnsureSize(1);
      chars[position++] = value;
    }

    public char[] GetInternalBuffer(){
      return chars;
    }

    private static readonly char[] EmptyChars = new char[0];

    public int GetPosition(){
      return position;
    }

    public void ResetBuffer(){
      chars = EmptyChars;
      position = 0;
    }

    /// <summary>
    /// This overloads object.ToString() rather than overriding it. start and length must lie within
    /// the array, or the string constructor throws ArgumentOutOfRangeException.
    /// </summary>
    public string ToString(int start, int length){
      return new string(this.chars, start, length);
    }

    public void SetPosition(int value)
    {
      position = value;
    }

    public string GetStringSegment(int start, int length)
    {
      return new string(chars, start, length);
    }

    /// <summary>
    /// Copies only the first position chars into the new array; anything past position is dropped.
    /// </summary>
    private void EnsureSize(int appendLength){
      char[] destinationArray = new char[(position + appendLength) * 2];
      Array.Copy(chars, destinationArray, position);
      chars = destinationArray;
    }

    public void Reinitialize(){
      chars = EmptyChars;
      position = 0;
    }
  }
}
