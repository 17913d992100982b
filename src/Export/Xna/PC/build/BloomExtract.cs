using System.IO;
using System.Windows.Forms;
using MoonlitDLL.Export.Xna.PC;

namespace MoonlitDLL.Export.Xna.PC.build
{
    public static class BloomExtract
    {
        public static void exportCompiledFile()
        {
            // Returns at once when the second compile thread has been aborted, so nothing is
            // copied.
            if (GlobalMoonlit.compileAborted_thread2) { return; }

            string source = Export_Settings.includeDirectory + "\\Reach\\compile\\BloomExtract.xnb";
            string target = Export_Settings.obfuscatedDirectory + "\\Content\\Effects\\BloomExtract.xnb";

            // A missing source is skipped without a message. The two-argument File.Copy does not
            // overwrite, so an existing target raises an IOException to the caller.
            if (File.Exists(source))
            {
                File.Copy(source, target);
            }
        }

        public static void exportRawFile()
        {
            TextWriter texWri = File.CreateText(Export_Settings.outputProjectDirectory + "\\Content\\Effects\\BloomExtract.fx");
            texWri.WriteLine("// Pixel shader extracts the brighter areas of an image.");
            texWri.WriteLine("// This is the first step in applying a bloom postprocess.");
            texWri.WriteLine("");
            texWri.WriteLine("sampler TextureSampler : register(s0);");
            texWri.WriteLine("");
            texWri.WriteLine("float BloomThreshold;");
            texWri.WriteLine("");
            texWri.WriteLine("");
            texWri.WriteLine("float4 PixelShaderFunction(float2 texCoord : TEXCOORD0) : COLOR0");
            texWri.WriteLine("{");
            texWri.WriteLine("    // Look up the original image color.");
            texWri.WriteLine("    float4 c = tex2D(TextureSampler, texCoord);");
            texWri.WriteLine("");
            texWri.WriteLine("    // Adjust it to keep only values brighter than the specified threshold.");
            // Example: with BloomThreshold 0.25, a channel of 0.5 becomes 0.25 / 0.75 ≈ 0.33. A
            // channel of 0.2 goes negative, and saturate clamps it to 0.
            texWri.WriteLine("    return saturate((c - BloomThreshold) / (1 - BloomThreshold));");
            texWri.WriteLine("}");
            texWri.WriteLine("");
            texWri.WriteLine("");
            texWri.WriteLine("technique BloomExtract");
            texWri.WriteLine("{");
            texWri.WriteLine("    pass Pass1");
            texWri.WriteLine("    {");
            texWri.WriteLine("        PixelShader = compile ps_2_0 PixelShaderFunction();");
            texWri.WriteLine("    }");
            texWri.WriteLine("}");
            texWri.Close();
        }
    }
}
