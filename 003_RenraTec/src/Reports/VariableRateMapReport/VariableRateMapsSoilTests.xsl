<?xml version="1.0" encoding="utf-8"?>
<!-- The soil-test part of the variable rate maps: each value under SoilTests is labelled as a soil test's. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="SoilTests//*" mode="row">
    <xsl:call-template name="row">
      <xsl:with-param name="label" select="concat('Soil test ', name())"/>
    </xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
