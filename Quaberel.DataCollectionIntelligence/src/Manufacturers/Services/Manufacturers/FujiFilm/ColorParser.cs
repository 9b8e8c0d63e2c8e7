/*
 * Maps a supply description to one of four lowercase color names by searching it for English or
 * Japanese color words, and returns an empty string when none is found.
 */
using System;
using System.Linq;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm
{
    public class ColorParser
    {
        public void ParseColorLabel(string description, out string color)
        {
            // The checks run in this order, so a description naming both black and cyan yields
            // black.
            if (description.Contains("Black") || description.Contains("ブラック"))
            {
                color = "black";
            }
            else if (description.Contains("Yellow") || description.Contains("イエロー"))
            {
                color = "yellow";
            }
            else if(description.Contains("Magenta") || description.Contains("マゼンタ"))
            {
                color = "magenta";
            }
            else if (description.Contains("Cyan") || description.Contains("シアン"))
            {
                color = "cyan";
            }
            else
            {
                color = "";
            }
        }
    }
}
