/*
 * Provides the GaussianBlur effect to an export in two forms. exportCompiledFile copies a prebuilt
 * .xnb into the output Content\Effects folder. exportRawFile writes the shader's HLSL source into
 * the output project so the effect can be built there.
 */
using System.IO;

namespace MoonlitDLL.Export.Xna.PC.build
{
    public static class GaussianBlur
    {
        public static void exportCompiledFile()
        {
            // The flag is shared with the other exporters, so an abort set elsewhere skips this
            // step.
            if (GlobalMoonlit.compileAborted_thread2)
                return;

            string source = Export_Settings.includeDirectory + @"\Reach\compile\GaussianBlur.xnb";
            string target = Export_Settings.obfuscatedDirectory + "\\Content\\Effects\\GaussianBlur.xnb";

            // A missing prebuilt file is skipped without notice. File.Copy is called without
            // overwrite, so it throws if the target already exists.
            if (File.Exists(source))
            {
                File.Copy(source, target);
            }
        }

        public static void exportRawFile()
        {
            // File.CreateText creates the .fx file or overwrites an existing one. The lines below
            // are written out as source text and are not run here.
            StreamWriter sw1 = File.CreateText(Export_Settings.outputProjectDirectory + "\\Content\\Effects\\GaussianBlur.fx");
            sw1.WriteLine("// Pixel shader applies a one dimensional gaussian blur filter.");
            sw1.WriteLine("// This is used twice by the bloom postprocess, first to");
            sw1.WriteLine("// blur horizontally, and then again to blur vertically.");
            sw1.WriteLine("");
            sw1.WriteLine("sampler TextureSampler : register(s0);");
            sw1.WriteLine("");
            // The two arrays below are sized by this constant, so the loop reads exactly 15
            // weighted samples.
            sw1.WriteLine("#define SAMPLE_COUNT 15");
            sw1.WriteLine("");
            sw1.WriteLine("float2 SampleOffsets[SAMPLE_COUNT];");
            sw1.WriteLine("float SampleWeights[SAMPLE_COUNT];");
            sw1.WriteLine("");
            sw1.WriteLine("");
            sw1.WriteLine("float4 PixelShaderFunction(float2 texCoord : TEXCOORD0) : COLOR0");
            sw1.WriteLine("{");
            sw1.WriteLine("    float4 c = 0;");
            sw1.WriteLine("    ");
            sw1.WriteLine("    // Combine a number of weighted image filter taps.");
            sw1.WriteLine("    for (int i = 0; i < SAMPLE_COUNT; i++)");
            sw1.WriteLine("    {");
            sw1.WriteLine("        c += tex2D(TextureSampler, texCoord + SampleOffsets[i]) * SampleWeights[i];");
            sw1.WriteLine("    }");
            sw1.WriteLine("    ");
            sw1.WriteLine("    return c;");
            sw1.WriteLine("}");
            sw1.WriteLine("");
            sw1.WriteLine("");
            sw1.WriteLine("technique GaussianBlur");
            sw1.WriteLine("{");
            sw1.WriteLine("    pass Pass1");
            sw1.WriteLine("    {");
            // The pixel shader is compiled against shader model 2.0 (ps_2_0).
            sw1.WriteLine("        PixelShader = compile ps_2_0 PixelShaderFunction();");
            sw1.WriteLine("    }");
            sw1.WriteLine("}");
            sw1.Close();
        }
    }
}
