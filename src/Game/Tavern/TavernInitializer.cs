/*
 * Lays out the tavern cells as a 4 by 3 grid over a band of the main camera's view: 1% to 99% of
 * its width and 16% to 46% of its height. Missing cells are first instantiated from the prefab, so
 * the list holds at least twelve. Each of the first twelve cells then gets its index, position and
 * size. Indexes run left to right and then top to bottom, so index 5 is row 1, column 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tavern
{
    public class TavernInitializer
    {
        private TavernCell prefabOfTavernCell;
        private Transform parentOfTavernCells;
        private List<TavernCell> tavernCells;

        public TavernInitializer(TavernCell prefabOfTavernCell, Transform parentOfTavernCells, List<TavernCell> tavernCells)
        {
            this.prefabOfTavernCell = prefabOfTavernCell;
            this.parentOfTavernCells = parentOfTavernCells;
            this.tavernCells = tavernCells;
        }

        public Bounds Init()
        {
            if (prefabOfTavernCell == null) throw new UnityException("prefabOfTavernCell == null");
            if (tavernCells.Count < 12)
                RepairNumberOfCells();

            Camera camera = Camera.main;
            Vector2 startPoint = camera.ViewportToWorldPoint(new Vector3(0.01f, 0.16f, 0));
            Vector2 endPoint = camera.ViewportToWorldPoint(new Vector3(0.99f, 0.46f, 0));
            // The center is the midpoint and the size is the span. For example, corners (-4.9, -3)
            // and (4.9, -0.6) give center (0, -1.8) and size 9.8 by 2.4, so each cell is 2.45 by
            // 0.8.
            Bounds bounds = new Bounds((endPoint + startPoint) / 2, endPoint - startPoint);
            Vector2Int countColumnAndRow = new Vector2Int(4, 3);
            Vector2 sizeCell = new Vector2(bounds.size.x / countColumnAndRow.x, bounds.size.y / countColumnAndRow.y);

            float posX = bounds.min.x + sizeCell.x / 2;
            // The first center sits half a cell in from the top-left corner; after each row, x
            // resets and y drops by one cell height.
            float posY = bounds.max.y - sizeCell.y / 2;
            Debug.Log($"SizeCell: {sizeCell}");
            
            for (int row = 0; row < countColumnAndRow.y; row++)
            {
                for (int column = 0; column < countColumnAndRow.x; column++)
                {
                    int index = row * countColumnAndRow.x + column;
                    
                    tavernCells[index].Init(index);
                    tavernCells[index].SetVisualData(new Vector2(posX, posY), sizeCell);
                    
                    posX += sizeCell.x;
                }

                posX = bounds.min.x + sizeCell.x / 2;
                posY -= sizeCell.y;
            }

            return bounds;
        }

        private void RepairNumberOfCells()
        {
            int countMissedCells = 12 - tavernCells.Count;
            for (int i = 0; i < countMissedCells; i++)
            {
                var tavernCell = Object.Instantiate(prefabOfTavernCell, parentOfTavernCells);
                tavernCells.Add(tavernCell);
            }
        }
    }
}
