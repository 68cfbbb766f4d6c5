CREATE TABLE "AIData" (
    "ID" integer PRIMARY KEY NOT NULL,
    "WeaponPrefabName" varchar,
    "RebronDelay" float,
    "checkTime" float,
    "IdleType" integer,
    "WalkSpeed" float,
    "RunSpeed" float,
    "explorationSpeed" float,
    "viewDistance" float,
    "fieldOfViewAngle" float
);
INSERT INTO "AIData" VALUES (1, 'Knife', 3000, 2, 0, 1.5, 4, 1, 10, 90);
INSERT INTO "AIData" VALUES (2, '', 1000, 3, 1, 1, 3, 0.8, 8, 120);

CREATE TABLE "ResourceData" (
    "assetName" varchar,
    "abPath" varchar,
    "abName" varchar,
    "chapter" varchar
);
INSERT INTO "ResourceData" VALUES ('LadyGhost', 'AI/LadyGhost', 'ladyghost', 'Chapter1');
INSERT INTO "ResourceData" VALUES ('MGirl', 'AI/LittleGirl', 'littlegirl', 'Chapter1');

CREATE TABLE "PlayerTimeData" (
    "timeID" varchar PRIMARY KEY NOT NULL,
    "time" bigint
);
