/*
 * Fetches calibration results for the typed PcbId from a web service and shows them in the upper
 * grid. Clicking a row fills the lower grid with that result's additional log entries, using the
 * clicked row index as an index into CalibrationResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Logic.ProductionToProductMapper.Cordonel;
using Newtonsoft.Json;
using Jaltelio.Common.CommonCore.Configuration;

namespace MiviZo.GenesisToolBox;

public partial class FrmCalibrationResults : Form
{
    public List<CalibrationResult> CalibrationResults { get; set; }

    public FrmCalibrationResults()
    {
        CalibrationResults = new List<CalibrationResult>();
        InitializeComponent();
    }

    private void btnLoadHistory_Click(object sender, EventArgs e)
    {
        var request = $"{ServiceUrls.GenesisMeter()}GetCalibrationResults?PcbId={txtPcbId.Text}";

        // The JSON array in the response replaces the previously loaded list.
        CalibrationResults = JsonConvert.DeserializeObject<List<CalibrationResult>>(Jaltelio.Common.Logic.SoftwareAccessHelper.LocalWebRequest.GetRequest(request));

        dgvCalibrationResults.DataSource = CalibrationResults;
    }

    private void selectionChanges(int RowIndex)
    {
        if (CalibrationResults.Any())
        {
            // Header clicks report row index -1, which this check skips.
            if (RowIndex >= 0 && CalibrationResults.Count >= RowIndex)
            {
                var result = CalibrationResults[RowIndex];

                // Clearing first keeps rows from an earlier selection out; each entry is shown
                // with its parent result's DbId.
                dgvAdditionalLoginfo.Rows.Clear();
                foreach (var item in result.AdditionalLogInfos)
                {
                    dgvAdditionalLoginfo.Rows.Add(new object[]
                    {
                        result.DbId,
                        item.Key,
                        item.Value
                    });
                }
            }
        }
    }

    /// <summary>
    /// Both click events route here, so a content click refreshes the detail grid twice.
    /// </summary>
    private void dgvCalibrationResults_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        selectionChanges(e.RowIndex);
    }

    private void dgvCalibrationResults_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        selectionChanges(e.RowIndex);
    }
}
