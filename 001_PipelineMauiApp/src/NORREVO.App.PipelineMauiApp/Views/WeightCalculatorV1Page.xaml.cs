/*
 * Computes the weight of hollow round piles from the entered outside diameter, wall thickness,
 * length and pile count, and splits the total into 46,000 lb loads. The constructor registers size
 * resources before the XAML loads. Meter and feet edits keep each other in sync and recalculate.
 * The button unfocuses the editors and then runs the same calculation, which writes every result
 * label.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;

namespace NORREVO.App.PipelineMauiApp.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class WeightCalculatorV1Page
{

    public WeightCalculatorV1Page()
    {
        // Resources are added before InitializeComponent so the keys exist when the XAML looks
        // them up.
        AddResources();
		InitializeComponent();
    }

    private void AddResources()
    {
        // Tablets get a larger font, spacing and minimum width, and every other idiom gets the
        // smaller set.
        if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet)
        {
            this.Resources.Add("EditorLabelFontSize", 16);
            this.Resources.Add("EditorHorizontalSpacing", 24);
            this.Resources.Add("EditorMinWidth", 212.0);
        }
        else{
            this.Resources.Add("EditorLabelFontSize", 14);
            this.Resources.Add("EditorHorizontalSpacing", 10);
            this.Resources.Add("EditorMinWidth", 192.0);
        }
    }
    private void OnCalculateButton(object sender, EventArgs e)
    {
        diameterIn?.Unfocus();
        wallIn?.Unfocus();
        lengthMeters?.Unfocus();
        lengthFt?.Unfocus();
        pileCount?.Unfocus();
        OnCalculateButtonClicked(sender, e);
    }

    private void OnMetersChanged(object sender, EventArgs e)
    {
        // A negative length is clamped to 0 before converting, and 10 m gives 32.8084 ft.
        if (lengthMeters.Value < 0) lengthMeters.Value = 0;
        lengthFt.Value = (decimal)(Convert.ToDouble(lengthMeters.Value) * 3.28084);
        OnCalculateButtonClicked(sender,e);
    }

    private void OnFtChanged(object sender, FocusEventArgs e)
    {
        if (lengthFt.Value < 0) lengthFt.Value = 0;
        // This is the inverse conversion, so 32.8084 ft gives 10 m. The calculation itself always
        // uses meters.
        lengthMeters.Value = (decimal)(Convert.ToDouble(lengthFt.Value) / 3.28084);
        OnCalculateButtonClicked(sender, e);

    }

    private void OnCalculateButtonClicked(object sender, EventArgs e)
    {
        // Diameter and wall must both be positive or the labels show "n/a". Pile count is checked
        // further down.
        if (diameterIn != null && wallIn != null && lengthMeters != null && Convert.ToDouble(wallIn.Value) > 0 && Convert.ToDouble(wallIn.Value) > 0 && Convert.ToDouble(diameterIn.Value) > 0)
        {
            // A wall over half the diameter would make the inner diameter negative.
            if (Convert.ToDouble(wallIn.Value) > Convert.ToDouble(diameterIn.Value) / 2)
            {
                weightSingle.Text = $"Wall is thicker than diameter";
                weightAll.Text = "";
                lengthTotal.Text = "";
                loadsAt46000lbs.Text = "";
                loadsEqualized.Text = "";
                return;
            }
            // The ring area π/4·(D² − (D−2t)²) in square inches, times 0.284 lb per cubic inch,
            // times the length in inches (39.37008 per meter). For D=12, t=0.5 and 10 m: 23·0.7854
            // ≈ 18.06 in², giving about 2,020 lbs.
            double weightEach = 0.78539816339744816 * (System.Math.Pow(Convert.ToDouble(diameterIn.Value), 2) - System.Math.Pow((Convert.ToDouble(diameterIn.Value) - Convert.ToDouble(wallIn.Value) * 2), 2)) * .284 * 39.37008 * Convert.ToDouble(lengthMeters.Value);
            // 2.204623 lbs per kg.
            double weightEachKgs = weightEach / 2.204623;
            double weightTotal = weightEach * Convert.ToDouble(pileCount.Value);
            double weightKgs = weightTotal / 2.204623;
            double lenTotal = Convert.ToDouble(lengthMeters.Value) * Convert.ToDouble(pileCount.Value);
            double lenTotalFt = lenTotal * 3.28084;

            // For 100,000 lbs this gives 2.17, so 2 full loads and a remainder of 8,000 lbs.
            double temp46 = weightTotal / 46000;
            int loadAt46 = (int)Math.Floor(weightTotal / 46000);
            double remainder = (temp46 - loadAt46) * 46000;

            // The total is spread over one more load than the full ones, so 100,000 lbs gives 3
            // loads of about 33,333.
            double weightEqualized = weightTotal / (loadAt46 + 1);


            weightSingle.Text = $"Single Pile: {weightEach:n0} lbs ({weightEachKgs:n0} kgs)";
            if (Convert.ToDouble(pileCount.Value) >= 1)
            {
                weightAll.Text = $"{pileCount.Value:n0} Piles: {weightTotal:n0} lbs ({weightKgs:n0} kgs)";
                lengthTotal.Text = $"Total Length: {lenTotal:n1} meters ({lenTotalFt:n1} feet)";
                // A zero remainder means the total is an exact multiple of 46,000, so no equalized
                // option is shown.
                if (remainder > 0)
                {
                    // Under 46,000 lbs there are no full loads, and the whole weight is one
                    // partial load.
                    if (loadAt46 == 0)
                    {
                        loadsAt46000lbs.Text = $"{remainder:n0} lb Load";
                        loadsEqualized.Text = "";
                    }
                    else if (loadAt46 == 1)
                    {
                        loadsAt46000lbs.Text = $"{loadAt46:n0} Load at 46,000 lbs & {remainder:n0} lb Partial Load";
                        loadsEqualized.Text = $"or equalized is {loadAt46 + 1:n0} loads at {weightEqualized:n0} lbs";
                    }
                    else
                    {
                        loadsAt46000lbs.Text = $"{loadAt46:n0} Loads at 46,000 lbs & {remainder:n0} lb Partial Load";
                        loadsEqualized.Text = $"or equalized is {loadAt46 + 1:n0} loads at {weightEqualized:n0} lb";
                    }
                }
                else
                {
                    loadsAt46000lbs.Text = $"{loadAt46:n0} Loads at 46,000 lbs ";
                    loadsEqualized.Text = "";
                }
            }
            else if (pileCount.Value == 0)
            {
                weightSingle.Text = $"Pile Count is Zero";
                weightAll.Text = "";
                lengthTotal.Text = "";
                loadsAt46000lbs.Text = "";
                loadsEqualized.Text = "";
            }
            else
            {
                // A count that is negative or between 0 and 1 clears every label.
                weightSingle.Text = $"";
                weightAll.Text = "";
                lengthTotal.Text = "";
                loadsAt46000lbs.Text = "";
                loadsEqualized.Text = "";
            }
        }
        else
        {
            weightSingle.Text = $"n/a";
            weightAll.Text = "";
            lengthTotal.Text = "";
            loadsAt46000lbs.Text = "";
            loadsEqualized.Text = "";
        }
    }
}
