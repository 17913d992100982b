/*
 * Supplies the bloom-combine effect for an XNA PC export in two forms. exportCompiledFile copies a
 * prebuilt .xnb from the include directory into the export's Content\Effects folder. exportRawFile
 * writes the HLSL source as BloomCombine.fx into the output project. Both methods take their
 * folders from Export_Settings, so those paths must be set before either is called. The shader
 * blends a bloom texture on sampler s0 with the base scene on s1.
 */
using System.IO;
using MoonlitDLL;

namespace MoonlitDLL.Export.Xna.PC.build
{
    public static class BloomCombine
    {
        public static void exportCompiledFile()
        {
            // Returns without copying when the compile has been flagged as aborted. The flag is
            // checked only here, so a copy that has already started still runs.
            if (GlobalMoonlit.compileAborted_thread2) return;

            string source_fileName = Export_Settings.includeDirectory + "\\Reach\\compile\\BloomCombine.xnb";
            string obfuscated_fileName = Export_Settings.obfuscatedDirectory + "\\Content\\Effects\\BloomCombine.xnb";
            
            // A missing prebuilt file is skipped silently. File.Copy without an overwrite argument
            // throws if the destination already exists or the target folder is absent.
            if (File.Exists(source_fileName))
            {
                File.Copy(source_fileName, obfuscated_fileName);
            }
        }

        public static void exportRawFile()
        {
            // File.CreateText replaces any existing BloomCombine.fx, but the Content\Effects
            // folder must already exist.
            StreamWriter fileWriter = File.CreateText(Export_Settings.outputProjectDirectory + "\\Content\\Effects\\BloomCombine.fx");

            fileWriter.WriteLine("// Pixel shader combines the bloom image with the original");
            fileWriter.WriteLine("// scene, using tweakable intensity levels and saturation.");
            fileWriter.WriteLine("// This is the final step in applying a bloom postprocess.");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("sampler BloomSampler : register(s0);");
            fileWriter.WriteLine("sampler BaseSampler : register(s1);");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("float BloomIntensity;");
            fileWriter.WriteLine("float BaseIntensity;");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("float BloomSaturation;");
            fileWriter.WriteLine("float BaseSaturation;");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("// Helper for modifying the saturation of a color.");
            fileWriter.WriteLine("float4 AdjustSaturation(float4 color, float saturation)");
            fileWriter.WriteLine("{");
            fileWriter.WriteLine("    // The constants 0.3, 0.59, and 0.11 are chosen because the");
            fileWriter.WriteLine("    // human eye is more sensitive to green light, and less to blue.");
            // Worked example: pure green (0,1,0) gives a grey of 0.59. lerp returns that grey at
            // saturation 0, the original colour at 1, and an exaggerated colour above 1.
            fileWriter.WriteLine("    float grey = dot(color, float3(0.3, 0.59, 0.11));");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("    return lerp(grey, color, saturation);");
            fileWriter.WriteLine("}");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("float4 PixelShaderFunction(float2 texCoord : TEXCOORD0) : COLOR0");
            fileWriter.WriteLine("{");
            fileWriter.WriteLine("    // Look up the bloom and original base image colors.");
            fileWriter.WriteLine("    float4 bloom = tex2D(BloomSampler, texCoord);");
            fileWriter.WriteLine("    float4 base = tex2D(BaseSampler, texCoord);");
            fileWriter.WriteLine("    ");
            fileWriter.WriteLine("    // Adjust color saturation and intensity.");
            fileWriter.WriteLine("    bloom = AdjustSaturation(bloom, BloomSaturation) * BloomIntensity;");
            fileWriter.WriteLine("    base = AdjustSaturation(base, BaseSaturation) * BaseIntensity;");
            fileWriter.WriteLine("    ");
            fileWriter.WriteLine("    // Darken down the base image in areas where there is a lot of bloom,");
            fileWriter.WriteLine("    // to prevent things looking excessively burned-out.");
            // Worked example: a bloom channel of 0.6 scales the base by 0.4, so a base of 1.0
            // becomes 0.4 and the sum is 1.0. saturate clamps bloom to 0..1, which keeps the
            // factor from going negative.
            fileWriter.WriteLine("    base *= (1 - saturate(bloom));");
            fileWriter.WriteLine("    ");
            fileWriter.WriteLine("    // Combine the two images.");
            fileWriter.WriteLine("    return base + bloom;");
            fileWriter.WriteLine("}");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("");
            fileWriter.WriteLine("technique BloomCombine");
            fileWriter.WriteLine("{");
            fileWriter.WriteLine("    pass Pass1");
            fileWriter.WriteLine("    {");
            fileWriter.WriteLine("        PixelShader = compile ps_2_0 PixelShaderFunction();");
            fileWriter.WriteLine("    }");
            fileWriter.WriteLine("}");

            // Close flushes the buffered lines to disk; until then the .fx file may be empty or
            // incomplete.
            fileWriter.Close();
        }

    }
}
