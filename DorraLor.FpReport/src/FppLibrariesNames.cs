// 010's copies of LogUtils, Translator, Utility/StyleRep, MeasurementUnits, MathUtility and FontCache
// now live in the Fpp libraries (FppLibraries project); the names 010's files use point at them.
global using FppUtilities;
global using LogUtils = FppLogManager.LogManager;
global using Translator = FppTranslator.FppTranslatorMsg;
global using Utility = FppUtilities.FppUtility;
