/*
 * Resizes grid cells so they fill the parent rect. Either the column count or the row count is
 * fixed, and the other is derived from the number of children. Each cell is then sized so that the
 * cells, the spacing and the padding exactly span the rect.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[AddComponentMenu("Layout/Auto Grid Layout Group", 152)]
public class AutoGridLayout : GridLayoutGroup
{
    [SerializeField] bool m_IsColumn;
    [SerializeField] int m_Column = 1;
    [SerializeField] int m_Row = 1;

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();

        float rowCount = 0;
        float columnCount = 0;

        if (m_IsColumn)
        {
            columnCount = m_Column;

            if (columnCount <= 0)
            {
                columnCount = 1;
            }

            // The count is a float, so this division does not truncate: 5 children in 2 columns
            // give 2.5, which rounds up to 3 rows.
            rowCount = Mathf.CeilToInt(transform.childCount / columnCount);
        }
        else
        {
            rowCount = m_Row;

            if (rowCount <= 0)
            {
                rowCount = 1;
            }

            columnCount = Mathf.CeilToInt(transform.childCount / rowCount);
        }

        float parentHeight = rectTransform.rect.height - (rowCount - 1) * spacing.y - (padding.top + padding.bottom);
        float parentWidth = rectTransform.rect.width - (columnCount - 1) * spacing.x - (padding.right + padding.left);

        // For example, a width of 400 with 4 columns, spacing 10 and no padding leaves 370, so
        // each cell is 92.5 wide.
        cellSize = new Vector2(parentWidth / columnCount, parentHeight / rowCount);
    }
}
