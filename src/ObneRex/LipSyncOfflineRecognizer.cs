/*
 * Estimates one vowel per fixed-length slice of an AudioClip by windowing each slice, transforming
 * it with a cosine transform and summing the coefficients to decide between sound and silence. For
 * loud slices it smooths the spectrum, takes the position of one peak, converts that bin index to
 * a frequency and matches it against per-language floor tables. The constructor builds all
 * reusable buffers once, and RecognizeAllByAudioClip writes into them for every slice, so the
 * class keeps per-call scratch state in fields.
 */
using UnityEngine;

namespace ObneRex
{
    public class LipSyncOfflineRecognizer
    {
        private const int FILTER_SIZE = 7;
        private const float FILTER_DEVIATION_SQUARE = 5f;
        private const int FORMANT_COUNT = 1;

        /// <summary>
        /// Constructor for LipSync
        /// </summary>
        /// <param name="recognizingLanguage">You can choose recognizing language from Japanese or Chinese.</param>
        /// <param name="amplitudeThreshold">A threshold whether it detects silence or a sound.</param>
        /// <param name="windowSize">How many samples will be used in a transform window. Rounded to the closest power of two.</param>
        /// <param name="shiftStepSize">How many samples you shift.</param>
        public LipSyncOfflineRecognizer
        (
            ERecognizerLanguage recognizingLanguage,
            float amplitudeThreshold,
            int windowSize,
            int shiftStepSize
        )
        {
            this.recognizingLanguage = recognizingLanguage;
            // ClosestPowerOfTwo picks the nearest power, not the next higher one: 1000 becomes
            // 1024 and 1600 becomes 2048, and every buffer below is sized by this rounded value
            // rather than the argument.
            this.windowSize = Mathf.ClosestPowerOfTwo(windowSize);
            this.shiftStepSize = shiftStepSize;
            this.amplitudeThreshold = amplitudeThreshold;
            this.gaussianFilter = MathToolBox.GenerateGaussianFilter(FILTER_SIZE,
                FILTER_DEVIATION_SQUARE);
            this.windowArray = MathToolBox
                .GenerateWindow(this.windowSize, MathToolBox.EWindowType.Hamming);
            this.smoothedAudioSpectrum = new float[this.windowSize];
            // FORMANT_COUNT is 1, so only the first peak position is ever turned into a frequency
            // and used for matching.
            this.peakValues = new float[FORMANT_COUNT];
            this.peakPositions = new int[FORMANT_COUNT];
            this.formantArray = new float[FORMANT_COUNT];
        }

        /// <summary>
        /// Recognize the AudioClip quickly. Returns results when it finishes to recognize all units in an AudioClip.
        /// </summary>
        /// <param name="audioClip">Target audio</param>
        /// <returns>vowel recognized by lip sync</returns>
        public string[] RecognizeAllByAudioClip(AudioClip audioClip)
        {
            // One result per shift step, rounded up, so a partial last step still gets a slot:
            // 44100 samples with a shift of 1024 gives ceil(43.07) = 44 results.
            int characterCount = Mathf.CeilToInt((float)audioClip.samples / (float)shiftStepSize);
            string[] resultArray = new string[characterCount];

            float[] converseTmp = new float[windowSize];
            float[] amplitudeArray = new float[windowSize];

            for (int i = 0; i < characterCount; i++)
            {
                // Fills the whole windowSize buffer starting at this step's sample offset, so
                // consecutive windows overlap whenever shiftStepSize is smaller than windowSize.
                audioClip.GetData(converseTmp, i * shiftStepSize);

                for (int j = 0; j < windowSize; j++)
                {
                    // The window is applied in place, which is fine because GetData refills the
                    // buffer at the start of each step.
                    converseTmp[j] *= windowArray[j];
                }

                amplitudeArray = MathToolBox.DiscreteCosineTransform(converseTmp);

                // amplitudeSum is a field, so it must be reset for each slice or the previous
                // slice's total would carry over.
                amplitudeSum = 0;

                for (int j = 0; j < windowSize; j++)
                {
                    // Coefficients are added with their signs, so positive and negative values can
                    // cancel each other in this total.
                    amplitudeSum += amplitudeArray[j];
                }

                // regard as Silence if sound is less than threshold
                if (amplitudeSum >= amplitudeThreshold)
                {
                    MathToolBox.Convolute(amplitudeArray, gaussianFilter,
                        MathToolBox.EPaddleType.Repeat, smoothedAudioSpectrum);

                    MathToolBox.FindLocalLargestPeaks(smoothedAudioSpectrum, peakValues,
                        peakPositions);

                    // Both operands are integers, so the division truncates before the value is
                    // stored as a float: 44100 Hz with a 1024 window gives 22050 / 1024 = 21 per
                    // bin.
                    frequencyUnit = audioClip.frequency / 2 / windowSize;

                    for (int j = 0; j < formantArray.Length; j++)
                    {
                        // A peak in bin 20 at 21 per bin becomes a formant of 420.
                        formantArray[j] = peakPositions[j] * frequencyUnit;
                    }

                    // The tables are picked again on every loud slice; the choice only depends on
                    // the language fixed in the constructor.
                    switch (recognizingLanguage)
                    {
                        case ERecognizerLanguage.Japanese:
                            currentVowels = vowelsByFormantJP;
                            currentVowelFormantFloorValues = vowelFormantFloorJP;
                            break;
                        case ERecognizerLanguage.Chinese:
                            currentVowels = vowelsByFormantCN;
                            currentVowelFormantFloorValues = vowelFormantFloorCN;
                            break;
                    }

                    // Every floor is tested and the last one the formant exceeds wins, so the
                    // floors must stay in ascending order: with Japanese floors, 500 passes 0,
                    // 250, 300 and 450 and yields "o". A formant of exactly 0 passes none and
                    // leaves the slot null, just like silence.
                    for (int j = 0; j < currentVowelFormantFloorValues.Length; j++)
                    {
                        if (formantArray[0] > currentVowelFormantFloorValues[j])
                        {
                            resultArray[i] = currentVowels[j];
                        }
                    }
                }
                else
                {
                    resultArray[i] = null; // silence
                }
            }

            return resultArray;
        }

        private ERecognizerLanguage recognizingLanguage;
        private int windowSize;
        private int shiftStepSize;
        private float amplitudeThreshold;

        // filters
        private float[] gaussianFilter;

        // window
        private float[] windowArray;

        private float amplitudeSum;
        private float[] smoothedAudioSpectrum;
        private float[] peakValues;
        private int[] peakPositions;
        private float frequencyUnit;

        // result
        private float[] formantArray;
        private string[] currentVowels;
        private float[] currentVowelFormantFloorValues;

        // Japanese vowel formant
        private string[] vowelsByFormantJP = new string[]
        {
            "i", "u", "e", "o", "a"
        };
        /// <summary>
        /// Index-aligned with vowelsByFormantJP; each value is the lower bound, exclusive, for the
        /// vowel at the same index.
        /// </summary>
        private float[] vowelFormantFloorJP = new float[]
        {
            0f, 250f, 300f, 450f, 600f // # frequency
        };

        // Chinese vowel formant
        private string[] vowelsByFormantCN = new string[]
        {
            "i", "v", "u", "e", "o", "a"
        };
        /// <summary>
        /// Index-aligned with vowelsByFormantCN, with one more entry than the Japanese table, and
        /// kept ascending for the last-match rule.
        /// </summary>
        private float[] vowelFormantFloorCN = new float[]
        {
            0f, 100f, 250f, 300f, 450f, 600f // # frequency
        };
    }
}
