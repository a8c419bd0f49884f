using System;
using UnityEngine;

/// <summary>
/// Reads the player's stored data text one segment at a time, split on new lines and '|'.
/// </summary>
public class TxtFileReader
{
    private int parse_offset = 0;       // keeps track of the current position we are at in _item
    private string myStr;
    private string[] _item;
    private int deltaTime_offset;

    public TxtFileReader(string filename)
    {
        // Newlines and '|' split alike, so one line can hold several fields.
        _item = Player._instance.dataItem.Split('\n','|');

        Debuger.Log("Andriod读取item" + _item.Length);
    }

    /// <summary>
    /// Parses the current field without advancing the offset.
    /// </summary>
    public int Peek()
    {
        // we grab and return the next number that we have the offset set to at _item[parse_offset]
        string word = _item[parse_offset];


        int num = int.Parse(word);

        return num;
    }

    public int ReadInt()
    {
        int num = 0;
        // A field that fails to parse is logged and read as 0, and the offset still advances.
        try
        {
            num = int.Parse(_item[parse_offset]);

            
        }
        catch (Exception e)
        {                    
            Debuger.Log(e + string.Empty);
        }

        parse_offset++;
        

        return num;
    }

    public int ReadSkipInt()
    {
        int num = int.Parse(_item[parse_offset]);

        parse_offset++;
        // Only this method advances deltaTime_offset.
        deltaTime_offset++;
        return num;
    }

    public string ReadString()
    {
        string word = _item[parse_offset];

        parse_offset++;
        // Drops the field's last character; an empty field throws.
        return word.Remove(word.Length-1);
    }

    public int[] ReadInts(int amount)
    {

        int[] nums = new int[amount];
        for (int i = 0; i < amount; i++)
        {
            nums[i] = int.Parse(_item[i + parse_offset]);
        }
        parse_offset += amount;

        return nums;
    }
    public int GetOffset()
    {
        return parse_offset;
    }
    public int GetDTOffset()
    {
        return deltaTime_offset;
    }
}
