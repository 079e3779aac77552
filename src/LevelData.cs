/*
 * Holds a level's board size and its int-keyed tiles; each tile stores x, y, word index and
 * letter.
 */
using System.Collections.Generic;

public class LevelData
{
	public LevelData()
	{
        	boardSize = 0;
        	// The dictionary starts empty, not null, so tiles can be added at once.
        	if (tileDataDic == null)
		{
		    	tileDataDic = new Dictionary<int, TileData>();
		}
	}

	public int boardSize { get; set; }
	public Dictionary<int, TileData> tileDataDic { get; set; }
}

public class TileData
{
    public TileData()
    {
        x = -1;
        y = -1;
        wordIndex = -1;
        letter = string.Empty;
    }

    public int x { get; set; }
    public int y { get; set; }
    public int wordIndex { get; set; }
    public string letter { get; set; }
    
    /// <summary>
    /// Copies the four fields one by one; a null srcData throws.
    /// </summary>
    public void CopyData(TileData srcData)
    {
        x = srcData.x;
        y = srcData.y;
        wordIndex = srcData.wordIndex;
        letter = srcData.letter;
    }
}
