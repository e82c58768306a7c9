/*
 * Parses a bitmap font description text into glyph records keyed by their letter, each holding an
 * atlas pixel rectangle, offsets, advance and four texture coordinates. EvilGuiFont loads lazily:
 * getBaseSize and getChar call loadFont on first use, which reads the base size from the first
 * line, the texture size from the second, and one glyph from every line whose first token is
 * "char". Unknown letters fall back to the glyph stored under "?".
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class EvilGuiChar {
	public int id;
	public int x;
	public int y;
	public int width;
	public int height;
	public int xoffset;
	public int yoffset;
	public int xadvance;
	public Vector2 uv1;
	public Vector2 uv2;
	public Vector2 uv3;
	public Vector2 uv4;
	public string letter;
}

[System.Serializable]
public class EvilGuiFont {
	public string fontName;
	public TextAsset fontDescriptionFile;
	public Texture2D fontTexture;
	public bool loaded=false;
	protected int baseSize;


	/* this is to convert bitmap char IDs to their corresponding atlas position */

	public Dictionary<string,EvilGuiChar> charTable;

	public float getBaseSize() {
		if (!loaded)
			loadFont();

		return baseSize;
	}

	public void loadFont() {
		string[] charStrings=fontDescriptionFile.text.Split('\n');
		
		charTable=new Dictionary<string,EvilGuiChar>();

		// first line is always char info
		
		string[] charInfo=charStrings[0].Split(' ');

		// Each token is "key=value"; splitting at '=' and taking index 1 keeps only the number, so
		// the third token of the first line gives the base size.
		baseSize=Convert.ToInt32(charInfo[2].Split('=').GetValue(1) as string);
		
		string[]sizeInfo=charStrings[1].Split(' ');
		
		int textureWidth=Convert.ToInt32(sizeInfo[3].Split('=').GetValue(1) as string);
		int textureHeight=Convert.ToInt32(sizeInfo[4].Split('=').GetValue(1) as string);

	
		foreach (string line in charStrings) {

			
			// Runs of spaces or tabs are collapsed so that each field sits at a fixed token index
			// even when the file pads columns for alignment.
			string mLine =Regex.Replace(line,@"\s+"," ");
			string[] lineParts=mLine.Split(' ');

			if (lineParts[0]=="char") {
				EvilGuiChar chr=new EvilGuiChar();

					chr.id=Convert.ToInt32(lineParts[1].Split('=').GetValue(1) as string);
					// The glyph rectangle is grown by one pixel on every side, e.g. x=10, width=8
					// becomes x=9, width=10, covering pixels 9 to 18; y and height change the same
					// way and both offsets move by one.
					chr.x=Convert.ToInt32(lineParts[2].Split('=').GetValue(1) as string)-1;
					chr.y=Convert.ToInt32(lineParts[3].Split('=').GetValue(1) as string)-1;
					chr.width=Convert.ToInt32(lineParts[4].Split('=').GetValue(1) as string)+2;
					chr.height=Convert.ToInt32(lineParts[5].Split('=').GetValue(1) as string)+2;
					chr.xoffset=Convert.ToInt32(lineParts[6].Split('=').GetValue(1) as string)+1;
					chr.yoffset=Convert.ToInt32(lineParts[7].Split('=').GetValue(1) as string)+1;
					chr.xadvance=Convert.ToInt32(lineParts[8].Split('=').GetValue(1) as string);
					// Splitting with a limit of 2 cuts only at the first '=', so a letter that is
					// itself '=' survives; carriage returns left by CRLF line ends are then
					// stripped.
					chr.letter=(lineParts[11].Split(new char[]{'='},2).GetValue(1) as string);
					chr.letter = chr.letter.Replace("\r", string.Empty);
				
					// Drops the first and last characters, the quotes around the letter, so a
					// token value of "A" in quotes yields A.
					chr.letter=chr.letter.Substring(1,chr.letter.Length-2);
					
				
				if (chr.letter=="space")
						chr.letter=" ";
					
					// V is flipped because texture coordinates start at the bottom; with y=9,
					// height=10 on a 256 pixel texture, the top edge is 1-9/256 ≈ 0.965 and the
					// bottom 1-19/256 ≈ 0.926. uv1 and uv2 are the top corners, uv3 and uv4 the
					// bottom ones.
					chr.uv1=new Vector2((float)chr.x/(float)textureWidth,1.0f-(float)(chr.y)/(float)textureHeight);
					chr.uv2=new Vector2((float)(chr.x+chr.width)/textureWidth,1.0f-(float)(chr.y)/(float)textureHeight);
					chr.uv3=new Vector2((float)chr.x/(float)textureWidth,1.0f-(float)(chr.y+chr.height)/textureHeight);
					chr.uv4=new Vector2((float)(chr.x+chr.width)/textureWidth,1.0f-(float)(chr.y+chr.height)/textureHeight);
					

				// Dictionary.Add throws if two char lines produce the same letter.
				charTable.Add(chr.letter,chr);
			}
		}

		loaded=true;
	}
	
	
	
	public EvilGuiChar getChar(string _char) {
		if (!loaded)
			loadFont();
		
		if (charTable.ContainsKey(_char))
			return charTable[_char];
		
		// Throws KeyNotFoundException if the font has no "?" glyph.
		return charTable["?"];
	}
}
