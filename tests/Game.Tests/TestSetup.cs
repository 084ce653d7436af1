using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game keeps its state in singletons: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // The engine stand-in resolves Application.dataPath ("Assets") against the current directory:
    // run from the repository root, where the shipped Assets folder is.
    [ModuleInitializer]
    internal static void UseRepositoryRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.sln")))
        {
            dir = dir.Parent;
        }
        Directory.SetCurrentDirectory(dir.FullName);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests").FullName);
    }

    // A reply as the network hands it to the listeners: the body read from its start, big-endian.
    public static MessageBase Reply(short commandId, Action<MessageBase> write)
    {
        MessageBase message = new MessageBase();
        message.InitAsSendMessage();
        write(message);
        message.setData(message.IOBuffer);
        message.Init(commandId);
        return message;
    }

    static bool _heroTablesLoaded;

    // Loads the shipped hero tables the way a data form reads its file (the numbered file of its ClientDataType).
    public static void LoadHeroTables()
    {
        if (_heroTablesLoaded)
        {
            return;
        }
        Load(GameHeroDataForm.GetInstance(), ClientDataType.CIENT_DATA_HERO);
        Load(GameHeroQualityPropertyDataForm.GetInstance(), ClientDataType.CIENT_DATA_HERO_QUALITY);
        Load(GameHeroStarPropertyDataForm.GetInstance(), ClientDataType.CIENT_DATA_HERO_STAR);
        _heroTablesLoaded = true;
    }

    static bool _skillTablesLoaded;

    // The skill tables in the game's load order: each resolves rows of the ones before it.
    public static void LoadSkillTables()
    {
        if (_skillTablesLoaded)
        {
            return;
        }
        _skillTablesLoaded = true;
        Load(GameSkillViewDataForm.GetInstance(), ClientDataType.CIENT_DATA_SKILL_VIEW);
        Load(GameBuffViewDataForm.GetInstance(), ClientDataType.CIENT_DATA_BUFF_VIEW);
        Load(GameBuffEffectDataForm.GetInstance(), ClientDataType.CIENT_DATA_BUFF_EFFECT);
        Load(GameBuffDataForm.GetInstance(), ClientDataType.CIENT_DATA_BUFF);
        Load(GameSkillEffectDataForm.GetInstance(), ClientDataType.CIENT_DATA_SKILL_EFFECT);
        Load(GameSkillDataForm.GetInstance(), ClientDataType.CIENT_DATA_SKILL);
    }

    public static void Load(ASteinDataForm form, ClientDataType type)
    {
        form.Init(SteinClientDataSource.XML, (int)type + ".xml");
    }

    // A hero of the shipped table with every stat slot set as given (unlisted slots 0).
    public static GameHero Hero(int level, params (int slot, float value)[] stats)
    {
        LoadHeroTables();
        GameHero hero = new GameHero(GameHeroDataForm.GetInstance().GetData(101), level);
        float[] props = new float[HeroPropertyType.Num];
        foreach (var s in stats)
        {
            props[s.slot] = s.value;
        }
        hero.InitHeroProperty(props);
        return hero;
    }

    // The battle side of a hero: a fighter of the camp with its view object at depth z (the view's model is not loaded).
    public static ASteinCharacterBase Fighter(GameHero hero, CharacterCampType camp, float z = 0f)
    {
        NormalCharacter fighter = new NormalCharacter();
        fighter.campType = camp;
        fighter.characterModel = hero;
        hero.character = fighter;
        GameObject view = new GameObject("SpriteViewRoot");
        view.transform.position = new Vector3(0f, 0f, z);
        fighter.characterView = view.AddComponent<ASteinCharacterView>();
        fighter.characterView.ownerCharacter = fighter;
        return fighter;
    }
}
