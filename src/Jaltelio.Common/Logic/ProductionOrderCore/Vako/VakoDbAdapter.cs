/*
 * Reads from the Auftrag SQL database in two separate queries: GetRawVako fetches the code string
 * and item data for one production order, and GetVakoMapping loads the position rules for one
 * base. Each call opens its own SqlDataAccess and disposes it when done. VakoParser.Parse combines
 * their results, a RawVako and a list of VakoMap, into VakoData key values. Query errors are not
 * caught here and reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace Jaltelio.Common.Logic.ProductionOrderCore.Vako
{
  

    public static class VakoDbAdapter
    {
        /// <summary>
        /// Joins order positions to the Identnr table for one production order number and returns
        /// the first row's code and item data.
        /// </summary>
        public static RawVako GetRawVako(string DbConnectionString, int FertigungsAuftragsNr)
        {
            using (var dbTable = new Service.Core.SqlDataAccess(DbConnectionString))
            {
                var sb = new StringBuilder();
                sb.AppendLine(" select ident.VakoCode, ident.Identnr,ident.Typ , ident.Nennweite,ident.Baulaenge   from  Auftrag.dbo.AuftragPosition_Gesamt auftraginfo     ");
                sb.AppendLine("     left outer join Auftrag.dbo.Identnr ident on auftraginfo.IdentNr = ident.IdentNr   ");
                // The int order number is formatted straight into the query text, so ExecuteQuery
                // gets no parameters.
                sb.AppendLine($"     where FertigungsauftragNr = {FertigungsAuftragsNr}                                 ");


                var result = dbTable.ExecuteQuery(sb.ToString(), null);

                // Zero rows and several rows are treated alike: the caller gets an empty RawVako
                // whose strings are null and numbers zero, and cannot tell which case occurred.
                if(result.Rows.Count != 1)
                {
                    return new RawVako();
                }

                // An order item missing from the Identnr table comes back from the outer join as
                // DBNull, which gives empty text and zero numbers.
                return new RawVako()
                {
                    VakoString = result.Rows[0]["VakoCode"].ToString(),
                    VakoIdent = result.Rows[0]["Identnr"] as int? ?? 0,
                    Type = result.Rows[0]["Typ"].ToString(),
                    Dn = result.Rows[0]["Nennweite"] as int? ?? 0,
                    Length = result.Rows[0]["Baulaenge"] as int? ?? 0,
                };

             }
        }

        /// <summary>
        /// Loads up to 1000 mapping rows whose Basis equals the given value, passed as a parameter;
        /// a null Basis is sent as DBNull, and under default ANSI_NULLS settings the = comparison
        /// then matches nothing.
        /// </summary>
        public static List<VakoMap> GetVakoMapping(string DbConnectionString, string Basis)
        {
            using (var dbTable = new Service.Core.SqlDataAccess(DbConnectionString))
            {

                var sb = new StringBuilder();
                sb.AppendLine("  SELECT TOP(1000) [Id]              ");
                sb.AppendLine(" ,[Schluessel]                       ");
                sb.AppendLine(" ,[Basis]                            ");
                sb.AppendLine(" ,[Basislist]                        ");
                sb.AppendLine(" ,[Name]                             ");
                sb.AppendLine(" ,[Bezeichnung]                      ");
                sb.AppendLine(" ,[Stelle]                           ");
                sb.AppendLine(" ,[Laenge]                           ");
                sb.AppendLine(" ,[Charcode]                         ");
                sb.AppendLine(" ,[Wert]                             ");
                sb.AppendLine(" ,[Bemerkung]                        ");
                sb.AppendLine(" ,[NachSAP]                          ");
                sb.AppendLine(" ,[SAPText]                          ");
                sb.AppendLine(" ,[SAPReihenfolge]                   ");
                sb.AppendLine(" ,[AnlageDatum]                      ");
                sb.AppendLine(" FROM [Auftrag].[dbo].[VAKO_Merkmale] ");
                sb.AppendLine(" where [Basis] = @Basis            ");

                // The Basis argument, not the column value, is copied into each VakoMap, since the
                // query filters on exactly that value.
                var parameters = new List<SqlParameter> { new SqlParameter("@Basis", (object)Basis ?? DBNull.Value) };

                var dataTable = dbTable.ExecuteQuery(sb.ToString(), parameters);

                List<VakoMap> result = new List<VakoMap>();

                // Rows is enumerated untyped, so each item is pattern-matched to DataRow. The
                // direct casts on Id, Stelle, Laenge, NachSap and AnlageDatum throw if the column
                // holds NULL; only SAPReihenfolge is checked and becomes 0 for DBNull, while text
                // columns give empty strings through ToString.
                foreach (var row in dataTable.Rows)
                {
                    if (row is DataRow dataRow)
                        result.Add(new VakoMap()
                        {
                            Basis = Basis,
                            Id = (int)dataRow["Id"],
                            Schluessel = dataRow["Schluessel"].ToString(),
                            Basislist = dataRow["Basislist"].ToString(),
                            Name = dataRow["Name"].ToString(),
                            Bezeichnung = dataRow["Bezeichnung"].ToString(),
                            Stelle = (int)dataRow["Stelle"],
                            Laenge = (int)dataRow["Laenge"],
                            Charcode = dataRow["Charcode"].ToString(),
                            Wert = dataRow["Wert"].ToString(),
                            Bemerkung = dataRow["Bemerkung"].ToString(),
                            NachSap = (bool)dataRow["NachSap"],
                            SapText = dataRow["SAPText"].ToString(),
                            SapReihenfolge = dataRow["SAPReihenfolge"].GetType() == typeof(System.DBNull) ? 0 : (int)dataRow["SAPReihenfolge"],
                            AnlageDatum = (DateTime)dataRow["AnlageDatum"]
                        });
                }

                // When no row matches, the list is empty, not null.
                return result;


            }
        }

    }


    /// <summary>
    /// Output of VakoParser.Parse, holding one entry per position group whose slice matched exactly
    /// one mapping.
    /// </summary>
    public class VakoData
    {
        public List<VakoKeyValue> KeyValues { get; set; }
    }
    
    /// <summary>
    /// Filled from the single matching VakoMap: Key from Schluessel, Desc from Bemerkung, Value
    /// from Wert; Name and Charcode are copied as they are.
    /// </summary>
    public class VakoKeyValue
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string Desc { get; set; }
        public string Charcode { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Setters are internal, so code outside this assembly can only read it; a new instance has
    /// null strings and zero numbers, as GetRawVako returns when no single row matches.
    /// </summary>
    public class RawVako
    {
        public string VakoString { get; internal set; }

        public string Type { get; internal set; }
        public int VakoIdent { get; internal set; }
        public int Dn { get; internal set; }
        public int Length { get; internal set; }
    }

    /// <summary>
    /// One row of VAKO_Merkmale. VakoParser reads Stelle as a 1-based start position and Laenge as
    /// a character count into the code string, and compares Charcode with that slice.
    /// </summary>
    public class VakoMap
    {
        public int Id { get; set; }
        public string Schluessel { get; set; }
        public string Basis { get; set; }
        public string Basislist { get; set; }
        public string Name { get; set; }
        public string Bezeichnung { get; set; }
        public int Stelle { get; set; }
        public int Laenge { get; set; }
        public string Charcode { get; set; }
        public string Wert { get; set; }
        public string Bemerkung { get; set; }
        public bool NachSap { get; set; }
        public string SapText { get; set; }
        public int SapReihenfolge { get; set; }
        /// <summary>
        /// Filled from a DateTime, whose implicit conversion to DateTimeOffset attaches the local
        /// time zone offset when its Kind is Local or Unspecified.
        /// </summary>
        public DateTimeOffset AnlageDatum { get; set; }
    }
}
