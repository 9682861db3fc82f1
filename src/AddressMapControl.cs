/*
 * Shows 256 one-byte addresses as a 16-by-16 grid of cells, each colored by its state byte and
 * labeled with its decimal address. SetState stores one cell's state and asks Windows to repaint
 * only that cell's rectangle. The Paint handler draws the grid lines, works out each cell's
 * rectangle the first time it is painted, then fills every cell by its state. Until the first
 * paint has run, the cell rectangles are empty, so SetState repaints nothing visible.
 */
namespace CommSetup
{
    public class AddressMapControl : System.Windows.Forms.UserControl
    {
        #region 接口定义
        public void SetState(byte addr, byte state)
        {
            // addr is a byte, so it always falls within the 256-entry arrays.
            State[addr] = state;          
            // The invalidated area is the cached rectangle from the first paint, not one
            // recomputed for the current size.
            Invalidate( Rect[addr]);
        }
        #endregion

        #region 界面绘制
        private void AddressMapControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            int offset = 3;//边界偏移量
            System.Drawing.Graphics g = e.Graphics;
            System.Drawing.Pen pen = new System.Drawing.Pen(
            System.Drawing.Color.Black);
            System.Drawing.Rectangle bounds = this.ClientRectangle;
            // With the default 183x119 size, the drawable area is 177x113, giving 11-pixel-wide
            // and 7-pixel-high cells; leftover pixels on the right and bottom stay empty.
            int draw_width = bounds.Width- offset*2;//绘制宽度
            int cell_width = draw_width / 16;
            int draw_height = bounds.Height- offset*2;//绘制高度
            int cell_height = draw_height / 16;

            // Seventeen lines per axis bound the 16 cells.
            for (int line = 0; line < 17; line++)
            {
                g.DrawLine(pen, new System.Drawing.Point(offset , offset+ line * cell_height), new System.Drawing.Point(offset + 16 * cell_width, offset+ line * cell_height));
                g.DrawLine(pen, new System.Drawing.Point(offset + line * cell_width, offset), new System.Drawing.Point(offset + line * cell_width,  offset + 16 * cell_height));
            }
            System.Drawing.Font font= new System.Drawing.Font("system", 9);
            System.Drawing.Brush brush_green = new System.Drawing.SolidBrush(
System.Drawing.Color.Green);
            System.Drawing.Brush brush_gray = new System.Drawing.SolidBrush(
System.Drawing.Color.Gray);
            System.Drawing.Brush brush_dark_blue = new System.Drawing.SolidBrush(
System.Drawing.Color.DarkBlue);
            System.Drawing.Brush brush_font = new System.Drawing.SolidBrush(
System.Drawing.Color.Yellow);
            //绘制映射方块
            for (int row = 0; row < 16; row++)
            {
                for (int index = 0; index < 16; index++)
                {
                    // A default Rectangle has Bottom 0, which marks a cell not yet computed; once
                    // set, it is kept even if the control is resized.
                    if (Rect[row*16+index].Bottom == 0)
                    {
                        // Inset by one pixel on each side so the fill does not cover the grid
                        // lines.
                        Rect[row * 16 + index] = new System.Drawing.Rectangle(
                        offset+index*cell_width+1, offset + row * cell_height + 1,
                        cell_width - 2, cell_height-2);
                    }
                    // State 0 is dark blue, state 1 is green, and any other value is gray; all
                    // labels are yellow.
                    if (State[row * 16 + index]==0)
                    {
                        g.FillRectangle(brush_dark_blue, Rect[row * 16 + index]);
                        g.DrawString(""+(row * 16 + index), font, brush_font,
                            offset+index * cell_width + 1, offset + row * cell_height + 1);
                    }
                    else if (State[row*16+index] == 1)
                    {
                        g.FillRectangle(brush_green, Rect[row * 16+index]);
                        g.DrawString("" + (row * 16 + index), font, brush_font,
                            offset + index * cell_width + 1, offset + row * cell_height + 1);
                    }
                    else
                    {
                        g.FillRectangle(brush_gray, Rect[row * 16 + index]);
                        g.DrawString("" + (row * 16 + index), font, brush_font,
                            offset + index * cell_width + 1, offset + row * cell_height + 1);
                    }
                }  
            }           
            //释放绘图资源
            pen.Dispose();
            // The pen, font and brushes are created on every paint, so they are released here each
            // time.
            font.Dispose();
            brush_green.Dispose();
            brush_gray.Dispose();
            brush_dark_blue.Dispose();
            brush_font.Dispose();
        }

        private byte[] State = new byte[256];
        private System.Drawing.Rectangle[] Rect = new System.Drawing.Rectangle[256];
        #endregion


        #region 应用初始化
        public AddressMapControl()
        {
            InitializeComponent();
            // Every address starts at state 0, so the grid first shows as all dark blue.
            for (int index = 0; index < 256; index++)
            {
                State[index] = 0;
            }
        }
        #endregion

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AddressMapControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AddressMapControl";
            this.Size = new System.Drawing.Size(183, 119);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AddressMapControl_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
