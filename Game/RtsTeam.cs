/*
 * Groups characters of one camp so they can be moved, stopped or sent to attack together, and
 * keeps a center object at the average position of the living members. Init must run before
 * Update, since Update writes to the GameObject that Init creates; Destory releases the members
 * and destroys that object.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class RtsTeam
{
    public List<ASteinCharacterBase> units = new List<ASteinCharacterBase>();
    public CharacterCampType campType;
    public GameObject _centerGO;
    
    public RtsTeam(CharacterCampType camp)
    {
        campType = camp;
    }


    public void Init()
    {
        _centerGO = new GameObject("team_center");
        Update(0);
    }

    public void Update(float delta)
    {
        var nums = 0;
        var sum = Vector3.zero;
        
        

        foreach (var unit in units)
        {
            if (unit.characterModel.IsDead) continue;
            sum += unit.characterView.transform.position;
            nums++;
        }

        // With no living members the center keeps its previous position, which also avoids
        // dividing by zero; for units at x 0 and x 4 the center lands at x 2.
        if (nums == 0) return;

        _centerGO.transform.position = sum / nums;
    }

    public void MoveTo(Vector3 dest)
    {
        foreach (var unit in units)
        {
            if (unit.characterModel.IsDead) continue;
            // Living units get 1.8 times their model speed before being forced toward the
            // destination, and dead units are skipped.
            unit.characterView.SetSpeed(unit.characterModel.Speed * 1.8f);
            unit.ForceMove(dest);
        }
    }

    public void Stop()
    {
        foreach (var unit in units)
        {
            unit.CancelMove();
        }
    }

    public void Attack(Vector3 dest)
    { 
        foreach (var unit in units)
        {
            // Each unit keeps its own local x and y and takes only z from the destination; unlike
            // MoveTo, this loop does not skip dead units.
            var attackPos = unit.GetTransform.localPosition;
            attackPos.z = dest.z;
            
            unit.charAI.AttackTo(attackPos);
        }
    }

    public void Add(ASteinCharacterBase unit)
    {
        // Adding a unit overwrites its camp with the team's camp.
        unit.campType = campType;
        units.Add(unit);
    }

    public void Remove(ASteinCharacterBase unit)
    {
        units.Remove(unit);
    }

    public bool Contains(ASteinCharacterBase unit)
    {
        return units.Contains(unit);
    }

    public int Count { get { return units.Count; } }

    public int LivingCount {
        get { 
            var count = units.Count;
            foreach (var unit in units) {
                if (unit.characterModel.IsDead) count--;
            }
            return count;
        }
    }
    
    public int ResurrectionCount {
        get
        {
            var count = units.Count;
            foreach (var unit in units) {
                // Counts only the members flagged isFakeDeath.
                if (!unit.characterModel.isFakeDeath) count--;
            }
            return count;
        }
    }

    public void Clear()
    {
        units.Clear();
    }


    public void Destory()
    {
        for (var i=0; i<units.Count; i++) {
            SteinCharacterManager.GetInstance().Remove(units[i]);
            units[i].Release();
        }
        units.Clear();
        UnityEngine.Object.Destroy(_centerGO);
    }


    public GameHero GetHeroByPosition(byte pos)
    {
        // Returns the model of the first unit at that scene position, or null when none matches.
        var target = units.Find(X => X.characterModel.scenePos == pos);
        return target==null?null:target.characterModel;
    }
}
