/*
 * Maps a Samsung device's reported model string to a classification and passes it to
 * api.DefinePrinter. The model is first checked against a list of prefixes through
 * ModelMatcher.ModelStartsWith. It is then checked against a chain of single-prefix tests, each of
 * which uppercases both sides. The first hit makes exactly one DefinePrinter call and returns; a
 * model matching nothing makes no DefinePrinter call. The partial class also holds per-instance
 * state alongside this method: an index, an SNMP status, a log label and a supply collection
 * object.
 */
using System;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Samsung 
    {
        /// <summary>
        /// Starts at -1 for each new instance; the method in this file does not read it.
        /// </summary>
        public int ipIndex = -1;
        private SnmpStatus snmpStatus = SnmpStatus.None;
        private string logManufacturer = "Samsung";
        /// <summary>
        /// Created when the instance is constructed rather than per call, so the instance's methods
        /// share one JsonSupplyRoot unless it is reassigned.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Classifies the device from printerinfo.PrinterModel.value alone and forwards api and
        /// printerinfo to DefinePrinter with a kind ("Mfp" or "Prn") and two "Yes"/"No" flags.
        /// PrinterModel.value must be non-null whenever the list check fails, because every later
        /// test calls ToUpper on it directly.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            // Every model in this array gets the same classification (Mfp, No, No), so a new model
            // with that profile can be added here instead of as another if block. These entries go
            // through ModelMatcher.ModelStartsWith rather than the inline ToUpper/StartsWith tests
            // used below.
            var Mfp_No_No = new[]
            {
                "WF-M569",
                "M288",
                "M4080",
                "M4580",
                "M5360",
                "ML-371x",
                "SCX-4X24",
                "SCX-5835",
                "SL-M3370",
                "SL-M4070",
                "SL-M4072FD",
            };
            
            
            // Runs before every single-prefix test, so a model matching this list and a later
            // prefix is classified Mfp/No/No. Example: "SL-M4070ND" hits "SL-M4070" here and
            // returns before the "SL-M4020" test is reached.
            if (ModelMatcher.ModelStartsWith(printerinfo, Mfp_No_No) )
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            
            // Each test uppercases both the model and the literal, so matching ignores case. A
            // reported "clp-620ND" becomes "CLP-620ND", starts with "CLP-620" and gives
            // Prn/No/Yes. Tests run top to bottom and the first match returns, so a shorter prefix
            // placed above a longer one would take its models. For example, a "C40" test above
            // this chain would catch "C4010" and "C4060" before their own tests.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLP-620".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLX-6260".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            // CLX-9250, 9251, 9252 and 9256 all give Mfp/Yes/Yes, but each is its own prefix, so a
            // model such as "CLX-9253" matches none of them.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLX-9250".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLX-9251".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLX-9252".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLX-9256".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLX-9812".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            // The C-number prefixes do not overlap as written: "C410" does not match "C4010"
            // because their third characters differ. Their relative order therefore changes no
            // result.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C410".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C460".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C48x".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C1860".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C2620".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C2670".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C2680".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C3010".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C3060".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C4010".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            
            // C4060 and C4062 give the same result but are tested separately; a model "C4061"
            // would match neither.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C4060".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C4062".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            // The K-prefixed models from here through K7600 are all Mfp with the first flag "Yes"
            // and the second "No". The X-prefixed models later in the chain reuse some of the same
            // numbers with the second flag "Yes": "K4250" gives Mfp/Yes/No while "X4250" gives
            // Mfp/Yes/Yes.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("K3250".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("K3300".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("K4250".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("K4300".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("K4350".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("K7400".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("K7500".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("K7600".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            // Matched as a prefix, so "ML-331" also covers any longer name beginning with those
            // six characters, such as "ML-3310ND", giving Prn/No/No.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ML-331".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ML-375".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            
            // SCX-8123 and SCX-8128 share their first seven characters, so each needs its own test
            // to keep other SCX-812x models out.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SCX-8123".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SCX-8128".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SCX-8230".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SCX-8240".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            // SL-M3820 and SL-M4020 are Prn/No/No, while SL-M3370 and SL-M4070 share the "SL-M"
            // start but are already classified Mfp/No/No by the list check.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SL-M3820".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SL-M4020".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X3220".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X3280".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X4220".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X4250".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X4300".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X7400".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X7500".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            
            // Last test: a model matching none of the prefixes falls through with no DefinePrinter
            // call. Whatever classification printerinfo already held is left as it was by this
            // method.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X7600".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
        }
    }
}
