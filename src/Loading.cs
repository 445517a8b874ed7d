/*
 * Shows a borderless wait form with a spinning dark orange loading circle. After
 * InitializeComponent, the constructor overrides the designer's circle settings. Properties set
 * twice keep the later value, so the circle ends at 22 spokes, radii 30 and 80, thickness 38 and
 * speed 100.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PriveZa
{
    public partial class Loading : Form
    {
        public Loading()
        {
            InitializeComponent();
            loadingCircle1.InnerCircleRadius = 9;
            loadingCircle1.NumberSpoke = 18;
            loadingCircle1.SpokeThickness = 6;
            loadingCircle1.OuterCircleRadius = 80;
            loadingCircle1.RotationSpeed = 90;
            loadingCircle1.InnerCircleRadius = 30;
            loadingCircle1.NumberSpoke = 22;
            loadingCircle1.SpokeThickness = 38;
            loadingCircle1.OuterCircleRadius = 80;
            loadingCircle1.RotationSpeed = 100;
            loadingCircle1.Color = Color.FromKnownColor(
                (KnownColor)Enum.Parse(typeof(KnownColor), "DarkOrange", true));
            loadingCircle1.BackColor = Color.Transparent;
            // Turns on the animation that the designer leaves off.
            loadingCircle1.Active = true;
        }

        private void Form1_Load(object sender, EventArgs e)
        {

        }
    }
}
